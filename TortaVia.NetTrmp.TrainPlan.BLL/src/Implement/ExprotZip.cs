/*
 * Exports cost sheets for a list of plan records in batches of 25 and packs the resulting Excel
 * files into one zip archive at SaveFilePath. It is an ExportToFile subclass whose open, prepare
 * and save steps do nothing and report success, so all the work happens in WriteData. WriteData
 * creates a folder named after SaveFilePath without its extension and runs one AQExportCostExcelB
 * export per batch into that folder, each given the whole list plus a start offset. zip then
 * writes every file in that folder into the archive.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.Common.BLL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TortaVia.Utility.Process;
using ICSharpCode.SharpZipLib.Zip;
using TortaVia.Office.Excel.NPOI;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    public class ExprotZip : ExportToFile
    {
        /// <summary>
        /// 客户标识
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// NPOI帮助类实例数据
        /// </summary>
        private Helper Helper { get; set; }
        private readonly static IPlanDetail dal = DataAccess.CreatDalInstace<IPlanDetail>();
        public int Year { get; set; }
        public string PlanTime { get; set; }
        public int PlanType { get; set; }
        public int PlanState { get; set; }
        public string SrchText { get; set; }
        public string TrainType { get; set; }
        public string[] AnnualPlan { get; set; }
        /// <summary>
        /// The full record list; each batch receives all of it plus its offset rather than a slice.
        /// </summary>
        public List<AQExportCostWordB.ExportWordB> list { get; set; }
        public int numbers { get; set; }
        public string Source { get; set; }

        /// <summary>
        /// Returns true without doing anything, as do PrepareData and SaveFile.
        /// </summary>
        protected override bool OpenFile()
        {
            return true;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <returns></returns>
        protected override bool PrepareData()
        {

            return true;
        }

        /// <summary>
        /// 保存 Excel结果文件
        /// </summary>
        /// <returns></returns>
        protected override bool SaveFile()
        {
            return true;
        }

        /// <summary>
        /// 【对Excel的全部操作写在此方法中】
        /// </summary>
        /// <returns></returns>
        protected override bool WriteData()
        {
            // The working folder is SaveFilePath with its extension removed, e.g. "out.zip" gives
            // folder "out". It sits next to the archive, and CreateDirectory does nothing if the
            // folder already exists.
            string deri = Path.ChangeExtension(SaveFilePath, null);
            Directory.CreateDirectory(deri);
            List<string> fileName = new List<string>();
            int batchIndex = 0;
            // Offsets step by 25: for 60 records i takes 0, 25 and 50, giving three exports named
            // 1, 2 and 3. numbers receives the index before it is incremented (0, 1, 2) while the
            // file name gets the incremented value. An empty list runs no export.
            for (int i = 0; i < list.Count; i += 25)
            {
                AQExportCostExcelB aQExportCostExcelB = new AQExportCostExcelB
                {
                    Year = Year,
                    list = list,
                    numbers = batchIndex,
                    count = i,
                    PlanTime = PlanTime,
                    SrchText = SrchText,
                    PlanState = PlanState,
                    PlanType = PlanType,
                    AnnualPlan = AnnualPlan,
                    TrainType = TrainType,
                    CustomerToken = CustomerToken,
                    TempleteFilePath = base.TempleteFilePath,
                    //导出的文件的路径
                    SaveFilePath = Path.Combine(deri, "B类计划费用表" + ++batchIndex + ".xls")
                };
                // The path is only added to fileName after this call returns.
                aQExportCostExcelB.BeginWorkSynchronization();
                fileName.Add(aQExportCostExcelB.SaveFilePath);
            }
            // The archive is written even when no batch ran.
            zip(deri, fileName);
            return true;
        }
        public void zip(string deri, List<string> fileName)
        {
            // The archive goes to SaveFilePath itself, and File.Create overwrites any existing
            // file there.
            using (ZipOutputStream s = new ZipOutputStream(File.Create(this.SaveFilePath)))
            {
                s.SetLevel(6); // 设置压缩级别 值越大压缩越高
                #region 调用压缩的方法
                ExprotZip.Compress(deri, fileName, s);
                #endregion
                // Finish writes the zip's closing directory; the using block then disposes the
                // stream.
                s.Finish();
                s.Close();
            }
        }

        public static void Compress(string source, List<string> FileName, ZipOutputStream s)
        {
            // Every file in the source folder is archived, not just the ones listed in FileName,
            // so leftover files already in the folder end up in the zip too.
            string[] filenames = Directory.GetFiles(source);//这是选择文件夹  
            DirectoryInfo directory = new DirectoryInfo(source);
            List<string> fileNames = new List<string>();
            foreach (FileInfo files in directory.GetFiles())//循环遍历，获取到文件
            {
                string fileName = files.Name;//获取文件名
                foreach (string item in FileName)//循环遍历获取到的文件名
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(item);
                    string[] pathParts = directoryInfo.ToString().Split(new char[]
                    {
                            '\\'
                    });//将文件的绝对路径以\分割
                    string itemFileName = directoryInfo.ToString().Split(new char[]
                    {
                            '\\'
                    })[pathParts.Length - 1];//获取文件的名字
                    if (itemFileName.Contains(fileName))//判断名字是否相同
                    {
                        fileNames.Add(itemFileName);
                    }
                }
            }
            foreach (string file in filenames)//遍历选择的文件夹路径的数组
            {
                using (FileStream fs = File.OpenRead(file))//创建流
                {
                    byte[] buffer = new byte[4096];//创建缓冲区
                    // The entry name is the full path with its directory part removed, so it keeps
                    // the leading separator and the file name but none of the folder structure.
                    ZipEntry entry = new ZipEntry(file.Replace(Path.GetDirectoryName(file), ""));//条目名为文件名
                    entry.DateTime = DateTime.Now;

                    s.PutNextEntry(entry);
                    int sourceBytes;

                    // Copies in 4096-byte chunks until Read returns 0; the last pass writes zero
                    // bytes.
                    do
                    {
                        sourceBytes = fs.Read(buffer, 0, buffer.Length);

                        s.Write(buffer, 0, sourceBytes);
                    } while (sourceBytes > 0);
                }
            }
        }
    }
}
