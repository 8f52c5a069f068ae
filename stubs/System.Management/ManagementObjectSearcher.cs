// Stand-in for System.Management: runs a WQL query in a scope over the stand-in repository.
using System;
using System.Collections.Generic;
using System.Management.StandIn;

namespace System.Management
{
    public partial class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            Scope = scope ?? new ManagementScope();
            Query = query ?? new ObjectQuery();
        }

        public ManagementScope Scope { get; set; }

        public ObjectQuery Query { get; set; }

        /// <summary>The matching objects. A query WMI cannot read or a missing namespace fails.</summary>
        public ManagementObjectCollection Get()
        {
            // All results are gathered into a list before Get returns, while the real searcher by
            // default fetches them from WMI as the collection is enumerated.
            var items = new List<ManagementBaseObject>();
            lock (WmiRepository.Sync)
            {
                WmiNamespace ns = Scope.Namespace(false);
                if (ns == null)
                {
                    throw new ManagementException(ManagementStatus.InvalidNamespace, "Invalid namespace " + Scope.Path.Path);
                }
                WqlEvaluator query;
                try
                {
                    query = WqlEvaluator.Parse(Query.QueryString);
                }
                catch (FormatException e)
                {
                    throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + e.Message);
                }
                foreach (WmiObject obj in query.Execute(WmiRepository.Current, ns))
                {
                    items.Add(new ManagementObject(Scope, obj.ClassName == "__JOIN" ? obj.Clone() : WmiRepository.Current.Complete(ns, obj)));
                }
            }
            return new ManagementObjectCollection(items);
        }

        public void Dispose()
        {
        }
    }
}
