/*
 * Subclasses fill in the import steps, and each default returns true. Unlike the export process,
 * success here rests only on the steps' return values, not on Errors being empty.
 */
using System;
using System.Collections.Generic;

namespace TortaVia.Utility.Process
{
    /// <summary>
    /// 从文件导入的过程：OpenFile、GetData、CheckData、SavaData 依次执行，任一步返回 false 即停止；CloseFile 总会执行。
    /// </summary>
    public abstract class ImportFromFile
    {
        /// <summary>要导入的文件路径</summary>
        public string OpenFilePath { get; set; }

        /// <summary>过程中记录的错误（如校验不通过的行）</summary>
        public List<ErrorInfo> Errors { get; } = new List<ErrorInfo>();

        protected virtual bool OpenFile() { return true; }

        protected virtual bool GetData() { return true; }

        protected virtual bool CheckData() { return true; }

        protected virtual bool SavaData() { return true; }

        protected virtual bool CloseFile() { return true; }

        /// <summary>
        /// 在当前线程执行整个导入；异常记入 Errors 并返回 false。
        /// </summary>
        public bool BeginWorkSynchronization()
        {
            try
            {
                // Errors recorded by CheckData do not fail the run by themselves; CheckData must
                // return false to keep SavaData from running.
                return OpenFile() && GetData() && CheckData() && SavaData();
            }
            catch (Exception ex)
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -1, ShowMessage = ex.Message, Exception = ex });
                return false;
            }
            finally
            {
                // Runs after success, after a false step and after an exception alike. Its return
                // value is ignored, and an exception it throws escapes the method in place of the
                // result.
                CloseFile();
            }
        }
    }
}
