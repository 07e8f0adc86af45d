/*
 * Watches for mouse movement by polling the cursor position. onMousePwr stores the current
 * position and starts a 200 ms timer, and watch compares each new position with the stored one.
 * The first change stops the timer and queues a PwrOnAllMon request. All access to the timer and
 * the position is under one lock, because watch runs on thread-pool threads.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ZenreLia
{
    /// <summary>
    /// アプリケーションによるモニタ電源OFF後、マウスが動いたら全モニタの電源をONにする
    /// （マウスカーソル位置を監視し、動いたらPwrOnAllMonをキューに入れる）
    /// </summary>
    public class MouseHook
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int x;
            public int y;
        }

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);

        /// <summary>カーソル位置の監視間隔(ms)</summary>
        private const int WATCH_INTERVAL = 200;

        private Timer timer;
        private POINT pos;
        private object lockObject = new object();

        public MouseHook()
        {
            timer = null;
        }

        /// <summary>
        /// 監視を開始する
        /// </summary>
        public bool onMousePwr()
        {
            lock (lockObject)
            {
                // A failed position read returns false and leaves any running timer alone; a
                // repeat call while watching only refreshes the stored position.
                if (!GetCursorPos(out pos))
                {
                    return false;
                }
                if (timer == null)
                {
                    timer = new Timer(state => watch(), null, WATCH_INTERVAL, WATCH_INTERVAL);
                }
            }
            return true;
        }

        /// <summary>
        /// 監視を終了する
        /// </summary>
        public bool offMousePwr()
        {
            // Returns true whether or not a timer was running.
            lock (lockObject)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
            return true;
        }

        private void watch()
        {
            POINT cur;
            lock (lockObject)
            {
                // The null check drops callbacks that were already queued when the timer was
                // disposed.
                if (timer == null || !GetCursorPos(out cur) || (cur.x == pos.x && cur.y == pos.y))
                {
                    return;
                }
                // 一度だけ通知する（pwrOnAllMonがoffMousePwrを呼ぶ）
                timer.Dispose();
                timer = null;
            }
            Que que = new Que();
            que.m_queId = Que.QueId.PwrOnAllMon;
            Content.m_inst.m_queData.inQue(que);
        }
    }
}
