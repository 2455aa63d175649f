// Stand-in for the Welririx platform's database layer: one in-memory store for the whole process,
// tables named by entity (the component's class name), filters and counts.
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
    public enum ComparisonOperator
    {
        Equals,
        EqualTo = Equals,
        Equal = Equals
    }

    /// <summary>One row: field name to value; a reference holds the key of the row it points at.</summary>
    public class StoreRow : Dictionary<string, object>
    {
        public int Version;
    }

    public class DataStore
    {
        public static DataStore Current { get; set; } = new DataStore();

        private readonly Dictionary<string, SortedDictionary<string, StoreRow>> m_Tables = new Dictionary<string, SortedDictionary<string, StoreRow>>();
        private readonly Dictionary<string, int> m_NextKeys = new Dictionary<string, int>();

        public IEnumerable<StoreRow> Rows(string p_Entity)
        {
            SortedDictionary<string, StoreRow> l_Table;
            return m_Tables.TryGetValue(p_Entity, out l_Table) ? l_Table.Values.ToList() : new List<StoreRow>();
        }

        public StoreRow Find(string p_Entity, object p_Key)
        {
            SortedDictionary<string, StoreRow> l_Table;
            StoreRow l_Row;
            return m_Tables.TryGetValue(p_Entity, out l_Table) && l_Table.TryGetValue(KeyText(p_Key), out l_Row) ? l_Row : null;
        }

        /// <summary>Keys start at 2: key 1 is the "none" row of every table.</summary>
        public int NextKey(string p_Entity)
        {
            int l_Key;
            m_NextKeys.TryGetValue(p_Entity, out l_Key);
            l_Key = Math.Max(l_Key, 2);
            m_NextKeys[p_Entity] = l_Key + 1;
            return l_Key;
        }

        public void Put(string p_Entity, object p_Key, StoreRow p_Row)
        {
            SortedDictionary<string, StoreRow> l_Table;
            if (!m_Tables.TryGetValue(p_Entity, out l_Table))
            {
                m_Tables[p_Entity] = l_Table = new SortedDictionary<string, StoreRow>(StringComparer.Ordinal);
            }
            l_Table[KeyText(p_Key)] = p_Row;
        }

        public bool Remove(string p_Entity, object p_Key)
        {
            SortedDictionary<string, StoreRow> l_Table;
            return m_Tables.TryGetValue(p_Entity, out l_Table) && l_Table.Remove(KeyText(p_Key));
        }

        // int keys sort by number, codes by text
        private static string KeyText(object p_Key)
        {
            return p_Key is int ? ((int)p_Key).ToString("D10") : Converter.CastToString(p_Key);
        }
    }

    public class IDOperativeByCommonID
    {
        public string Entity { get; private set; }
        public string Path { get; private set; }
        public object Value { get; private set; }
        public bool HasValue { get; private set; }

        public IDOperativeByCommonID(string p_Family, string p_CommonID)
        {
            int l_Dot = p_CommonID.IndexOf('.');
            Entity = l_Dot < 0 ? p_CommonID : p_CommonID.Substring(0, l_Dot);
            Path = l_Dot < 0 ? string.Empty : p_CommonID.Substring(l_Dot + 1);
        }

        public IDOperativeByCommonID(string p_Family, string p_CommonID, object p_Value)
            : this(p_Family, p_CommonID, ComparisonOperator.Equals, p_Value)
        {
        }

        public IDOperativeByCommonID(string p_Family, string p_CommonID, ComparisonOperator p_Operator, object p_Value)
            : this(p_Family, p_CommonID)
        {
            Value = p_Value;
            HasValue = true;
        }

        /// <summary>Compares the row's value at the path (through references) with the value; booleans as Y/N.</summary>
        public bool Matches(Component p_Row)
        {
            if (!HasValue) return true;
            object l_Actual = p_Row.ValueAt(Path);
            return string.Equals(Text(l_Actual), Text(Value), StringComparison.OrdinalIgnoreCase);
        }

        private static string Text(object p_Value)
        {
            if (p_Value is bool) return (bool)p_Value ? "Y" : "N";
            if (p_Value is Component) return Converter.CastToString(((Component)p_Value).PrimaryKey);
            return Converter.CastToString(p_Value).Trim();
        }
    }

    public class DBOperativeCollection : List<IDOperativeByCommonID>
    {
        public bool Matches(Component p_Row)
        {
            return this.Where(o => o.Entity == p_Row.Entity).All(o => o.Matches(p_Row));
        }
    }

    public class CDBSchema
    {
        public List<string> Entities { get; } = new List<string>();
    }

    public class SchemaLoader
    {
        public SchemaLoader(DataStore p_Store)
        {
        }

        public Result GenerateSchemaByCommonID(string p_Family, string p_Entity, ref CDBSchema p_Schema)
        {
            p_Schema = new CDBSchema();
            return AddToSchemaByCommonID(p_Family, p_Entity, ref p_Schema);
        }

        public Result AddToSchemaByCommonID(string p_Family, string p_Entity, ref CDBSchema p_Schema)
        {
            if (Component.TypeOfEntity(p_Entity) == null)
            {
                return new Result(this, 2, ResultSeverity.Error, "No table " + p_Entity);
            }
            if (!p_Schema.Entities.Contains(p_Entity)) p_Schema.Entities.Add(p_Entity);
            return Result.Success;
        }
    }

    public class DataSource
    {
        private CDBSchema m_Schema;

        public Result Init(CDBSchema p_Schema, DataStore p_Store)
        {
            m_Schema = p_Schema;
            return p_Schema != null && p_Schema.Entities.Count > 0 ? Result.Success : new Result(this, 2, ResultSeverity.Error, "Empty schema");
        }

        /// <summary>Counts the rows of the schema's table that match every filter.</summary>
        public Result SelectCount(DBOperativeCollection p_Columns, DBOperativeCollection p_Wheres, ref int p_Count)
        {
            p_Count = Component.LoadAll(m_Schema.Entities[0], p_Wheres).Count;
            return Result.Success;
        }
    }
}
