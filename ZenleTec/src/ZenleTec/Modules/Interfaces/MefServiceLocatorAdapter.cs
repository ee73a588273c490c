/*
 * Adapts a MEF CompositionContainer to the Common Service Locator. Single and multiple lookups
 * both query the container's exports by type, and the single lookup can also filter by contract
 * name. A single lookup that finds no match throws ActivationException, while an enumeration with
 * no match returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Interfaces
{
    public class MefServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly CompositionContainer compositionContainer;

        public MefServiceLocatorAdapter(CompositionContainer compositionContainer)
        {
            this.compositionContainer = compositionContainer;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            var exports = compositionContainer.GetExports(serviceType, null, key);

            if (exports != null && exports.Count() > 0)
            {
                // Single() throws when more than one export matches, so a type exported twice
                // cannot be resolved this way. Reading Value is what creates or fetches the part.
                return exports.Single().Value;
            }

            throw new ActivationException(
                this.FormatActivationExceptionMessage(
                new CompositionException("Export not found"), serviceType, key));
        }
        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            var exports = new List<object>();

            var objExports = compositionContainer.GetExports(serviceType, null, null);

            if (objExports != null)
            {
                exports.AddRange(objExports.Select(export => export.Value));
            }

            return exports;
        }

    }
}
