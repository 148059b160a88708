using System;

namespace TortaVia.Utility.Process
{
    /// <summary>
    /// 导入导出过程中的一条错误信息
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>错误代码</summary>
        public int ErrorCode { get; set; }

        /// <summary>附带的整数值（如出错的行号）</summary>
        public int IntValue { get; set; }

        /// <summary>显示给用户的信息</summary>
        public string ShowMessage { get; set; }

        /// <summary>引发错误的异常，可为空</summary>
        public Exception Exception { get; set; }
    }
}
