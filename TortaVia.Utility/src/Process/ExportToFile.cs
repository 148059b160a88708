/*
 * Subclasses fill in the export steps. Each default step returns true, so a step that is not
 * overridden passes straight on to the next.
 */
using System;
using System.Collections.Generic;

namespace TortaVia.Utility.Process
{
    /// <summary>
    /// 导出到文件的过程：OpenFile、PrepareData、WriteData、SaveFile 依次执行，任一步返回 false 即停止。
    /// </summary>
    public abstract class ExportToFile
    {
        /// <summary>导出文件的保存路径</summary>
        public string SaveFilePath { get; set; }

        /// <summary>模板文件路径，为空时新建文件</summary>
        public string TempleteFilePath { get; set; }

        /// <summary>过程中记录的错误</summary>
        public List<ErrorInfo> Errors { get; } = new List<ErrorInfo>();

        protected virtual bool OpenFile() { return true; }

        protected virtual bool PrepareData() { return true; }

        protected virtual bool WriteData() { return true; }

        protected virtual bool SaveFile() { return true; }

        /// <summary>
        /// 在当前线程执行整个导出；异常记入 Errors 并返回 false。
        /// </summary>
        public bool BeginWorkSynchronization()
        {
            try
            {
                // Success also needs Errors to be empty. A step can record a problem and still
                // return true, and the run then reports failure. This method does not clear
                // Errors, so entries left from an earlier run also count.
                return OpenFile() && PrepareData() && WriteData() && SaveFile() && Errors.Count == 0;
            }
            catch (Exception ex)
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -1, ShowMessage = ex.Message, Exception = ex });
                return false;
            }
        }
    }
}
