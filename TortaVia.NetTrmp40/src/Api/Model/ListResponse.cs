/*
 * A generic wrapper for list replies: SendRequest fills it from the reply's Data, and Account
 * reads only List.
 */
using System.Collections.Generic;

namespace TortaVia.NetTrmp40.Api.Model
{
    public class ListResponse<ItemInfo>
    {
        public ListResponse()
        {

        }

        public List<ItemInfo> List { get; set; }

        public int TotalCount { get; set; }
    }

    
}
