/*
 * Holds, for one Mikrotik class type, the target class name, namespace and assembly name it maps
 * to, plus a list of column names.
 */
using System;
using System.Collections.Generic;

namespace Prireto.Integration.Mikrotik.Mappings
{
    public class MikrotikClassMapping
    {
        #region Constructors
        public MikrotikClassMapping(Type mikrotikClass)
        {
            MikrotikClass = mikrotikClass;
            TargetClassName = string.Empty;
            TargetNamespace = string.Empty;
            // The assembly name defaults to this library's own; class name and namespace start
            // empty.
            TargetAssemblyName = "Prireto.Integration.Mikrotik";
            ToStringColumns = new List<string>();
        }
        #endregion

        #region Public Properties
        public Type MikrotikClass { get; private set; }
        public string TargetClassName { get; set; }
        public string TargetNamespace { get; set; }
        public string TargetAssemblyName { get; set; }
        /// <summary>
        /// Get-only and created empty in the constructor, so callers fill it in place.
        /// </summary>
        public IList<string> ToStringColumns { get; }
        #endregion
    }
}
