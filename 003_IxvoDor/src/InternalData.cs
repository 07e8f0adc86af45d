/*
 * Holds no state: the constructor calls init, whose body is empty.
 */
namespace IxvoDor
{
    /// <summary>常駐アプリケーション内部データクラスです。</summary>
    public class InternalData
    {
        /// <summary>コンストラクタ</summary>
        public InternalData()
        {
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
        }
    }
}
