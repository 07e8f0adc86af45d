/*
 * Sends Wake-on-LAN magic packets by UDP broadcast. The string overload parses a dash-separated
 * MAC address, and the byte-array overload supplies the limited broadcast address 255.255.255.255.
 * Both end in the three-argument method, which builds the packet and sends it to the fixed port
 * 3700 rather than to the ports held in ConfData.
 */
using System;

using System.Net;
using System.Net.Sockets;
using System.IO;

namespace IxvoDor
{
    /// <summary>Wake On Lanに関するクラスです。</summary>
    public class WOL
    {
        /// <summary>Wake On Lanポート番号</summary>
        private const int UDP_REMOTE_PORT = 3700;

        #region マジックパケット送出関連

        /// <summary>Wake On Lanマジックパケットを送出する</summary>
        /// <param name="strPhysicalAddress"></param>
        /// <returns></returns>
        public static bool SendMagicPacket(string strPhysicalAddress)
        {
            bool bState = false;

            // Hex文字列をMac形式のBIN値に変換
            string[] arWork = strPhysicalAddress.Split(new char[] { '-' });

            // Only a six-part address such as 00-1A-2B-3C-4D-5E is used; a colon-separated or
            // otherwise shaped string returns false without sending.
            if (arWork.Length == 6)
            {
                byte[] macPhysicalAddress = new byte[6];

                // Convert.ToInt16 with base 16 accepts the 0x prefix; a part that is not hex
                // throws FormatException, which this method does not catch.
                macPhysicalAddress[0] = (byte)Convert.ToInt16("0x" + arWork[0], 16);
                macPhysicalAddress[1] = (byte)Convert.ToInt16("0x" + arWork[1], 16);
                macPhysicalAddress[2] = (byte)Convert.ToInt16("0x" + arWork[2], 16);
                macPhysicalAddress[3] = (byte)Convert.ToInt16("0x" + arWork[3], 16);
                macPhysicalAddress[4] = (byte)Convert.ToInt16("0x" + arWork[4], 16);
                macPhysicalAddress[5] = (byte)Convert.ToInt16("0x" + arWork[5], 16);


              bState = SendMagicPacket(IPAddress.Broadcast, macPhysicalAddress);
            }

            return bState;
        }

        /// <summary>Wake On Lanマジックパケットを送出する</summary>
        /// <param name="physicalAddress"></param>
        /// <returns></returns>
        public static bool SendMagicPacket(byte[] physicalAddress)
        {
            return SendMagicPacket(IPAddress.Broadcast, physicalAddress);
        }



        /// <summary>Wake On Lanマジックパケットを送出する</summary>
        /// <param name="broad">ブロードキャストアドレス</param>
        /// <param name="physicalAddress">物理サブレスのbyte配列</param>
        /// <returns></returns>
        public static bool SendMagicPacket(IPAddress broad, byte[] physicalAddress)
        {
            bool bState = false;

            // A null address or one that is not 6 bytes long returns false without opening a
            // socket.
            if (physicalAddress != null && physicalAddress.Length == 6)
            {
                //----------------------------------------------------
                // マジックパケットを作成する
                //----------------------------------------------------
                //6 x Hex(FF)
                //16 x Mac物理アドレス

                MemoryStream ms = new MemoryStream();
                // The packet is six bytes of 0xFF followed by the 6-byte address repeated 16
                // times, 6 + 96 = 102 bytes in all.
                BinaryWriter dw = new BinaryWriter(ms);

                //6 x Hex(FF)を書く
                for (int i = 0; i < 6; i++) dw.Write((byte)0xFF);

                //16 x Mac物理アドレスを書く
                for (int i = 0; i < 16; i++) dw.Write(physicalAddress);

                //UDPでマジックパケットを送出する
                UdpClient client = new UdpClient();
                client.EnableBroadcast = true;
                IPEndPoint remote = new IPEndPoint(broad, UDP_REMOTE_PORT);
                // After the writes, Position equals the packet length of 102, so the whole buffer
                // is sent; a socket failure throws out of this method instead of returning false.
                client.Send(ms.ToArray(), (int)ms.Position, remote);
                client.Close();

                // True means the datagram was handed to the socket, not that the target machine
                // answered or woke.
                bState = true;
            }

            return bState;
        }
 
        #endregion



    }
}
