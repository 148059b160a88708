/*
 * Puts summary nodes into the order set by a linked chain within one module. Each node points to
 * the next through NextSummaryNodeId, and the chain starts at the node flagged IsHead == 1. The
 * constructor loads every not-deleted node of the module through the BLL SummaryNode.Search and
 * walks the chain once. It then keeps only the given nodes, in chain order.
 * GetOrderedNodesUnderModule returns the whole chain instead, and a null result means ordering was
 * not possible.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using System;
using System.Collections.Generic;
using System.Linq;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Summary
{
    /// <summary>
    /// 按顺序排好的节点集合
    /// </summary>
    public class OrderedSummaryNode
    {      

        /// <summary>
        /// Set once in the constructor; null when OrderNodes gives up because there are no nodes,
        /// the nodes span mixed modules or there is no head node.
        /// </summary>
        TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] orderedNodes;

        public TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] OrderedNodes
        {
            get { return orderedNodes; }            
        }
        public OrderedSummaryNode(string customerToken, int module_code, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] nodes)
        {                                    
            // The 0 sits in the DelSign slot of Search, so only not-deleted nodes of module_code
            // form the reference chain; the caller's nodes are then placed in that chain's order.
            orderedNodes = OrderNodes(
                TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode>(customerToken, null, null, null, null, module_code, null, null, null, null, 0, null).ToArray()
                , nodes);                 
        }


        /// <summary>
        /// Returns toOrderedNodes sorted by their position in the chain built from
        /// allNodesOfModule, or the chain itself when both arguments are the same array.
        /// </summary>
        static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] OrderNodes(TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] allNodesOfModule, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] toOrderedNodes)
        {
            if (allNodesOfModule == null || allNodesOfModule.Count() < 1)
            {
                return null;
            }

            if (toOrderedNodes == null || toOrderedNodes.Count() < 1) return null;


            // A chain only makes sense inside one module; if the reference set holds more than one
            // MoudleCode, the method returns null rather than mix chains.
            var distinctedMoudleCode = allNodesOfModule.Select<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode, int>(node => node.MoudleCode).Distinct();
            if (distinctedMoudleCode.Count() > 1)
            {
                return null;
            }

            var validNodes = allNodesOfModule.Where(n => n.DelSign == 0);
            var valideToorderedNodes = toOrderedNodes.Where(n => n.DelSign == 0);

            // Sized for every valid node, the longest chain possible; it is trimmed below once the
            // real length is known.
            TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] resultSummaryNodes = new TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[validNodes.Count()];
            // Only the first head node is used; with no head the method returns null.
            var toOrderedHeadNode = validNodes.Where(node => node.IsHead == 1).Take(1);
            if (toOrderedHeadNode != null && toOrderedHeadNode.Count() > 0)
            {
                int insert_index = 0;
                TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode headNode = toOrderedHeadNode.First();
                resultSummaryNodes[insert_index] = headNode;
                Nullable<Guid> next_node_id = headNode.NextSummaryNodeId;
                IEnumerable<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode> currentNode;
                // Follows NextSummaryNodeId links among valid nodes until an id matches none, such
                // as the last node's next id or a link to a deleted node. Nodes not reachable from
                // the head are left out.
                do
                {
                    currentNode = validNodes.Where(n => n.SummaryNodeId == next_node_id);
                    if (currentNode.Count() > 0)
                    {
                        insert_index++;
                        var current = currentNode.First();
                        resultSummaryNodes[insert_index] = current;
                        next_node_id = current.NextSummaryNodeId;
                    }
                    else
                    {
                        break;
                    }

                } while (currentNode != null && currentNode.Count() > 0);


                // insert_index is the last filled slot, so the chain has insert_index + 1 nodes;
                // copying into a right-sized array drops the empty tail.
                if (insert_index < validNodes.Count())
                {
                    TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] tmp = new TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[insert_index + 1];
                    for (int i = 0; i <= insert_index; i++)
                    {
                        tmp[i] = resultSummaryNodes[i];
                    }
                    resultSummaryNodes = tmp;
                }


                // Reference equality: it is true only when the same array is passed twice, as
                // GetOrderedNodesUnderModule does, so the full chain is returned.
                if (allNodesOfModule == toOrderedNodes) return resultSummaryNodes;

                int toOrderedCount = valideToorderedNodes.Count();
                List<int> indexes = new List<int>(toOrderedCount);

                // Records the chain position of each valid node to order; a node that is not in
                // the chain gets no index.
                foreach (var summaryNode in valideToorderedNodes)
                {
                    for (int i = 0; i < resultSummaryNodes.Length; i++)
                    {
                        if (summaryNode.SummaryNodeId == resultSummaryNodes[i].SummaryNodeId)
                            indexes.Add(i);
                    }
                }

                // Example: chain A→B→C and nodes {C, A} give indexes [2, 0], sorted to [0, 2], so
                // the result is [A, C]. The array is sized by the valid input count, so an input
                // node missing from the chain leaves a null slot at the end.
                TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] OrderedNodes = new TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[toOrderedCount];
     
                int ii = 0;
                foreach (int i in indexes.OrderBy(x => x))
                {
                    OrderedNodes[ii++] = resultSummaryNodes[i];
                }

                return OrderedNodes;
            }
            else
            {
                return null;

            }
        }

        /// <summary>
        /// Loads the module's not-deleted nodes and passes the same array twice, so OrderNodes
        /// returns the whole chain from the head.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] GetOrderedNodesUnderModule(string customerToken, int module_code)
        {
            TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode[] nodesUnderModule = TortaVia.NetTrmp.TrainPlan.BLL.Summary.SummaryNode.Search<TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode>(customerToken, null, null, null, null, module_code, null, null, null, null, 0, null).ToArray();

            return OrderNodes(nodesUnderModule, nodesUnderModule);
        }
        
    }
}
