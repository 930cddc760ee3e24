using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BusinessLogic.Common
{
    /// <summary>
    /// Object's helper methids for Object Base Operation 
    /// </summary>
    public static class BeanUtils
    {
        /// <summary>
        /// Declared here but not read by any method in this class.
        /// </summary>
        private const string MAX_VALUE_FIELD_NAME = "MaxValue";

        /// <summary>
        /// Copy Field value from srcObj to destObj.
        /// destObj's fileld must be Writable, and has same name and property type's srcObj filed.
        /// </summary>
        /// <param name="srcObj">Source Object. Filed must be readable</param>
        /// <param name="destObj">Destnation Object. Filed must be Writable and Has same name and property type's srcObj filed</param>
        public static void CopyProperties(object srcObj, object destObj)
        {
            // Determin only when both objects are not null and they are different Obejct.
            if (srcObj != null && destObj != null && srcObj != destObj)
            {
                // Get PropertyInfo list from srcObj and Dictionary it to speeding up searching.
                Dictionary<string, PropertyInfo> srcPropDic = new Dictionary<string, PropertyInfo>();
                // The indexer overwrites on a repeated name, so when a name appears more than once
                // the last PropertyInfo returned wins.
                srcObj.GetType().GetProperties().ToList().ForEach(pi => srcPropDic[pi.Name] = pi);
                // Get writable and Compatible destPorperty
                destObj.GetType()
                       .GetProperties()
                       .Where(destPi => srcPropDic.ContainsKey(destPi.Name)
                       && srcPropDic[destPi.Name].CanRead
                       && destPi.CanWrite
                       && srcPropDic[destPi.Name].PropertyType == destPi.PropertyType)
                       .ToList()
                       .ForEach
                        (

                            destPi => destPi.SetValue(destObj, srcPropDic[destPi.Name].GetValue(srcObj, null), null)
                        );
            }
        }
       
    }
}
