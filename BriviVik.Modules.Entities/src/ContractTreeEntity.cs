/*
 * Holds one node of a tree, linked to its parent through ParentID; Exch reads the exchange
 * straight from CodeID.
 */
using System;
using torsafen;
namespace BriviVik.Modules.Entities
{
    public class ContractTreeEntity
    {
        public Guid UID { get; set; }
        public Guid ParentID { get; set; }
        public NativeCodeID CodeID { get; set; }
        public string StrSymbolName { get; set; }

        public NativeExchange Exch
        {
            get { return CodeID.exch; }
        }
    }
}
