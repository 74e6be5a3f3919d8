// Stand-in for ILRuntime.Redstone's serialized component data (SECSData, SSimpleData) kept on engine objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace ILRuntime.Redstone
{
    /// <summary>One stored field: a value (or values) written as text, or object references.</summary>
    [Serializable]
    public class SECSDataItemField
    {
        public enum FieldType
        {
            Int,
            Float,
            Bool,
            String,
            ObjectReference,
        }

        public string fieldName;
        public FieldType type;
        public string value;
        public string[] valueArr;
        public UnityEngine.Object objRef;
        public UnityEngine.Object[] objRefArr;

        /// <summary>The typed value: int, float, bool, string or object, or an array of them when stored as one.</summary>
        internal object GetValue()
        {
            if (type == FieldType.ObjectReference)
            {
                return objRefArr != null ? (object)objRefArr : objRef;
            }
            if (valueArr != null)
            {
                return Array.ConvertAll(valueArr, Parse);
            }
            return Parse(value);
        }

        object Parse(string text)
        {
            switch (type)
            {
                case FieldType.Int:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case FieldType.Float:
                    return float.Parse(text, CultureInfo.InvariantCulture);
                case FieldType.Bool:
                    return bool.Parse(text);
                default:
                    return text;
            }
        }
    }

    /// <summary>The stored fields of one component, found by the component's type name and name.</summary>
    [Serializable]
    public class SECSDataItem
    {
        public string typeName;
        public string name;
        public SECSDataItemField[] fields = new SECSDataItemField[0];

        public Dictionary<string, object> FieldCache { get; private set; }

        /// <summary>Warns about stored fields that the component type no longer has.</summary>
        public void CheckFieldNames(string[] names)
        {
            foreach (var field in fields)
            {
                if (Array.IndexOf(names, field.fieldName) < 0)
                {
                    Debug.LogWarning("SECSData: " + typeName + " has no field " + field.fieldName);
                }
            }
        }

        public void InitCache()
        {
            if (FieldCache != null)
            {
                return;
            }
            FieldCache = new Dictionary<string, object>();
            foreach (var field in fields)
            {
                FieldCache[field.fieldName] = field.GetValue();
            }
        }
    }

    /// <summary>Component data stored on an engine object, read when the components are assembled.</summary>
    public class SECSData : MonoBehaviour
    {
        public List<SECSDataItem> items = new List<SECSDataItem>();

        /// <summary>Null when no data was stored for this component; a blank name matches any.</summary>
        public SECSDataItem GetData(string typeName, string name)
        {
            foreach (var item in items)
            {
                if (item.typeName == typeName && (string.IsNullOrEmpty(name) || item.name == name))
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>Named values stored on an engine object.</summary>
    public class SSimpleData : MonoBehaviour
    {
        public SECSDataItemField[] fields = new SECSDataItemField[0];

        /// <summary>Null when no field has that name.</summary>
        public object GetValue(string key)
        {
            foreach (var field in fields)
            {
                if (field.fieldName == key)
                {
                    return field.GetValue();
                }
            }
            return null;
        }
    }
}
