using TortaVia.NetTrmp.Common.Enums;

namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 分页与排序信息
    /// </summary>
    public class PageInfo
    {
        /// <summary>是否分页（false 时只排序）</summary>
        public bool IsPage { get; set; }

        /// <summary>当前页，从 0 开始</summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>每页记录数</summary>
        public int PageSize { get; set; }

        /// <summary>排序字段（结果集中的列名）</summary>
        public string SortField1 { get; set; }

        /// <summary>排序方式</summary>
        public SortType SortType1 { get; set; }

        /// <summary>总记录数（分页查询时由 GetCountInfo 填写）</summary>
        public int RecordCount { get; set; }
    }
}
