using System;

namespace IxvoDor
{
    /// <summary>自作Exceptionクラスです。</summary>
    class MyException : ApplicationException
    {
        /// <summary>コンストラクタ</summary>
        public MyException()
        {
        }
    }
}
