// Stand-in for the Welririx platform's component layer: business components and their collections
// on the in-memory store. A property of a component type is a reference (stored as its key, loaded
// with its owner); a FormulaReference property is a reference to the platform's formula table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    public interface IComponent
    {
        object PrimaryKey { get; set; }
        Result LoadByKey();
        Result LoadByID();
        Result Load();
        Result Load(DBOperativeCollection p_Filter);
        Result Add();
        Result Update();
        Result Delete();
        Result Clear();
        Result CopyFrom(object p_Source);
    }

    public interface IComponentCode : IComponent
    {
        string Code { get; set; }
    }

    /// <summary>A collection is a component too: it loads, saves and deletes its items.</summary>
    public interface IComponentCollection : IComponent, IEnumerable
    {
        int Count { get; }
        Result SetProperty(string p_Name, object p_Value);
        Result Add(object p_Item);
    }

    public abstract class Component : IComponent
    {
        public const long DUPLICATE_KEY = 6011;
        public const long RECORD_CHANGED = 2018;

        private readonly string m_KeyName;
        private readonly string[] m_IDNames;
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        private readonly Dictionary<string, Component> m_Refs = new Dictionary<string, Component>();
        private readonly Dictionary<string, object> m_PendingRefs = new Dictionary<string, object>();
        private readonly Dictionary<string, FormulaReference> m_Formulas = new Dictionary<string, FormulaReference>();
        private int m_Version = -1;
        private object m_LoadedKey;

        /// <param name="p_KeyName">the primary key property (an int from 2 up, or the code of a code table)</param>
        /// <param name="p_IDNames">the properties that make the unique ID</param>
        protected Component(string p_KeyName, params string[] p_IDNames)
        {
            m_KeyName = p_KeyName;
            m_IDNames = p_IDNames;
        }

        public virtual string Entity
        {
            get { return GetType().Name; }
        }

        public object PrimaryKey
        {
            get { return Field(m_KeyName); }
            set { m_Values[m_KeyName] = IsIntKeyed ? (object)Converter.CastToInt(value) : Converter.CastToString(value); }
        }

        private bool IsIntKeyed
        {
            get { return Property(GetType(), m_KeyName).PropertyType == typeof(int); }
        }

        #region fields

        protected T Get<T>([CallerMemberName] string p_Name = null)
        {
            object l_Value;
            if (m_Values.TryGetValue(p_Name, out l_Value) && l_Value != null) return (T)l_Value;
            return typeof(T) == typeof(string) ? (T)(object)NullDefault.StringDefault : default(T);
        }

        protected void Set(object p_Value, [CallerMemberName] string p_Name = null)
        {
            m_Values[p_Name] = p_Value;
        }

        /// <summary>The referenced component; it is loaded when its key changes, so names and codes behind it read back.</summary>
        protected T Ref<T>([CallerMemberName] string p_Name = null) where T : Component, new()
        {
            Component l_Ref;
            if (!m_Refs.TryGetValue(p_Name, out l_Ref))
            {
                m_Refs[p_Name] = l_Ref = new T();
            }
            object l_Pending;
            if (m_PendingRefs.TryGetValue(p_Name, out l_Pending))
            {
                m_PendingRefs.Remove(p_Name);
                l_Ref.PrimaryKey = l_Pending;
            }
            object l_Key = l_Ref.PrimaryKey;
            if (HasKey(l_Key) && Converter.CastToString(l_Key) != Converter.CastToString(l_Ref.m_LoadedKey))
            {
                l_Ref.LoadByKey();
            }
            return (T)l_Ref;
        }

        protected FormulaReference Formula([CallerMemberName] string p_Name = null)
        {
            FormulaReference l_Formula;
            if (!m_Formulas.TryGetValue(p_Name, out l_Formula))
            {
                m_Formulas[p_Name] = l_Formula = new FormulaReference();
            }
            return l_Formula;
        }

        private object Field(string p_Name)
        {
            object l_Value;
            m_Values.TryGetValue(p_Name, out l_Value);
            if (l_Value == null) return IsIntKeyedName(p_Name) ? (object)0 : NullDefault.StringDefault;
            return l_Value;
        }

        private bool IsIntKeyedName(string p_Name)
        {
            PropertyInfo l_Property = Property(GetType(), p_Name);
            return l_Property != null && l_Property.PropertyType == typeof(int);
        }

        private static bool HasKey(object p_Key)
        {
            return p_Key is int ? (int)p_Key > 1 : Converter.CastToString(p_Key).Length > 0;
        }

        #endregion

        #region rows

        private StoreRow ToRow()
        {
            StoreRow l_Row = new StoreRow();
            foreach (var l_Pair in m_Values) l_Row[l_Pair.Key] = l_Pair.Value;
            foreach (var l_Pair in m_Refs) l_Row[l_Pair.Key] = l_Pair.Value.PrimaryKey;
            foreach (var l_Pair in m_PendingRefs) l_Row[l_Pair.Key] = l_Pair.Value;
            foreach (var l_Pair in m_Formulas) l_Row[l_Pair.Key] = l_Pair.Value.HandlerKey;
            return l_Row;
        }

        private void FromRow(StoreRow p_Row)
        {
            Clear();
            foreach (var l_Pair in p_Row)
            {
                PropertyInfo l_Property = Property(GetType(), l_Pair.Key);
                if (l_Property == null) continue;
                if (typeof(IComponent).IsAssignableFrom(l_Property.PropertyType)) m_PendingRefs[l_Pair.Key] = l_Pair.Value;
                else if (l_Property.PropertyType == typeof(FormulaReference)) Formula(l_Pair.Key).HandlerKey = Converter.CastToInt(l_Pair.Value);
                else m_Values[l_Pair.Key] = l_Pair.Value;
            }
            m_Version = p_Row.Version;
            m_LoadedKey = PrimaryKey;
        }

        private string IDText(StoreRow p_Row)
        {
            return string.Join("|", m_IDNames.Select(n => Converter.CastToString(p_Row.ContainsKey(n) ? p_Row[n] : null).Trim()));
        }

        private DataStore Store
        {
            get { return DataStore.Current; }
        }

        #endregion

        #region IComponent

        public virtual Result LoadByKey()
        {
            object l_Key = PrimaryKey;
            m_LoadedKey = l_Key;
            StoreRow l_Row = HasKey(l_Key) ? Store.Find(Entity, l_Key) : null;
            if (l_Row == null) return Result.NoDataFound;
            FromRow(l_Row);
            return Result.Success;
        }

        public virtual Result LoadByID()
        {
            string l_ID = IDText(ToRow());
            StoreRow l_Row = Store.Rows(Entity).FirstOrDefault(r => IDText(r) == l_ID);
            if (l_Row == null) return Result.NoDataFound;
            FromRow(l_Row);
            return Result.Success;
        }

        public virtual Result Load()
        {
            return HasKey(PrimaryKey) ? LoadByKey() : LoadByID();
        }

        public virtual Result Load(DBOperativeCollection p_Filter)
        {
            Component l_Found = LoadAll(Entity, p_Filter).FirstOrDefault();
            if (l_Found == null) return Result.NoDataFound;
            return CopyFrom(l_Found);
        }

        public virtual Result Add()
        {
            if (!HasKey(PrimaryKey))
            {
                if (!IsIntKeyed) return new Result(this, 2, ResultSeverity.Error, Entity + ": the code is required.");
                PrimaryKey = Store.NextKey(Entity);
            }
            Result l_Result = CheckDuplicate();
            if (l_Result.HasFailed)
            {
                if (IsIntKeyed) PrimaryKey = 0;
                return l_Result;
            }
            StoreRow l_Row = ToRow();
            l_Row.Version = m_Version = 1;
            Store.Put(Entity, PrimaryKey, l_Row);
            m_LoadedKey = PrimaryKey;
            return Result.Success;
        }

        public virtual Result Update()
        {
            StoreRow l_Old = Store.Find(Entity, PrimaryKey);
            if (l_Old == null || l_Old.Version != m_Version)
            {
                return new Result(this, RECORD_CHANGED, ResultSeverity.Error, Entity + ": the record was changed or deleted by another user.");
            }
            Result l_Result = CheckDuplicate();
            if (l_Result.HasFailed) return l_Result;
            StoreRow l_Row = ToRow();
            l_Row.Version = m_Version = l_Old.Version + 1;
            Store.Put(Entity, PrimaryKey, l_Row);
            return Result.Success;
        }

        public virtual Result Delete()
        {
            return Store.Remove(Entity, PrimaryKey) ? Result.Success : Result.NoDataFound;
        }

        public virtual Result Clear()
        {
            m_Values.Clear();
            m_Refs.Clear();
            m_PendingRefs.Clear();
            m_Formulas.Clear();
            m_Version = -1;
            m_LoadedKey = null;
            return Result.Success;
        }

        public virtual Result CopyFrom(object p_Source)
        {
            Component l_Source = p_Source as Component;
            if (l_Source == null || l_Source.Entity != Entity)
            {
                return new Result(this, 2, ResultSeverity.Error, "CopyFrom: not a " + Entity);
            }
            StoreRow l_Row = l_Source.ToRow();
            l_Row.Version = l_Source.m_Version;
            FromRow(l_Row);
            return Result.Success;
        }

        private Result CheckDuplicate()
        {
            StoreRow l_Row = ToRow();
            string l_ID = IDText(l_Row);
            string l_Key = Converter.CastToString(PrimaryKey);
            if (m_IDNames.Length > 0 && l_ID.Replace("|", "").Length > 0 &&
                Store.Rows(Entity).Any(r => IDText(r) == l_ID && Converter.CastToString(r[m_KeyName]) != l_Key))
            {
                return new Result(this, DUPLICATE_KEY, ResultSeverity.Error, Entity + ": a record with the same ID already exists.");
            }
            if (!IsIntKeyed && Store.Find(Entity, PrimaryKey) != null && m_Version < 0)
            {
                return new Result(this, DUPLICATE_KEY, ResultSeverity.Error, Entity + ": a record with the same code already exists.");
            }
            return Result.Success;
        }

        #endregion

        #region paths and tables

        public static PropertyInfo Property(Type p_Type, string p_Name)
        {
            return p_Type.GetProperty(p_Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        /// <summary>The value at a property path ("Scheme.Code"); a leading entity name is skipped.</summary>
        public object ValueAt(string p_Path)
        {
            object l_Value = this;
            foreach (string l_Name in SplitPath(p_Path))
            {
                if (l_Value == null) return null;
                PropertyInfo l_Property = Property(l_Value.GetType(), l_Name);
                if (l_Property == null) return null;
                l_Value = l_Property.GetValue(l_Value, null);
            }
            return l_Value is FormulaReference ? ((FormulaReference)l_Value).DisplayName : l_Value;
        }

        /// <summary>Writes a typed value at a property path; a reference takes the value as its key.</summary>
        public bool SetValueAt(string p_Path, object p_Value)
        {
            string[] l_Names = SplitPath(p_Path);
            object l_Owner = this;
            for (int i = 0; i < l_Names.Length - 1 && l_Owner != null; i++)
            {
                PropertyInfo l_Step = Property(l_Owner.GetType(), l_Names[i]);
                l_Owner = l_Step == null ? null : l_Step.GetValue(l_Owner, null);
            }
            if (l_Owner == null || l_Names.Length == 0) return false;
            PropertyInfo l_Property = Property(l_Owner.GetType(), l_Names[l_Names.Length - 1]);
            if (l_Property == null) return false;
            if (l_Property.PropertyType == typeof(FormulaReference))
            {
                ((FormulaReference)l_Property.GetValue(l_Owner, null)).HandlerKey = Converter.CastToInt(p_Value);
                return true;
            }
            if (typeof(IComponent).IsAssignableFrom(l_Property.PropertyType))
            {
                ((IComponent)l_Property.GetValue(l_Owner, null)).PrimaryKey = p_Value;
                return true;
            }
            if (!l_Property.CanWrite) return false;
            l_Property.SetValue(l_Owner, ChangeType(p_Value, l_Property.PropertyType), null);
            return true;
        }

        public static object ChangeType(object p_Value, Type p_Type)
        {
            string l_Text = Converter.CastToString(p_Value).Trim();
            if (p_Type == typeof(string)) return Converter.CastToString(p_Value);
            if (p_Type == typeof(int)) return Converter.CastToInt(p_Value);
            if (p_Type == typeof(bool)) return p_Value is bool ? p_Value : Converter.StringToBoolean(l_Text);
            if (p_Type == typeof(decimal)) { decimal d; decimal.TryParse(l_Text, out d); return d; }
            if (p_Type.IsEnum) return l_Text.Length == 0 ? Activator.CreateInstance(p_Type) : Enum.Parse(p_Type, l_Text, true);
            return Convert.ChangeType(p_Value, p_Type);
        }

        private string[] SplitPath(string p_Path)
        {
            List<string> l_Names = Converter.CastToString(p_Path).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (l_Names.Count > 1 && l_Names[0] == Entity && Property(GetType(), l_Names[0]) == null) l_Names.RemoveAt(0);
            return l_Names.ToArray();
        }

        public static Type TypeOfEntity(string p_Entity)
        {
            return ServerApplication.FindType(t => t.Name == p_Entity && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        /// <summary>Every row of the entity's table that matches the filter, as loaded components.</summary>
        public static List<Component> LoadAll(string p_Entity, DBOperativeCollection p_Filter)
        {
            Type l_Type = TypeOfEntity(p_Entity);
            List<Component> l_List = new List<Component>();
            if (l_Type == null) return l_List;
            foreach (StoreRow l_Row in DataStore.Current.Rows(p_Entity))
            {
                Component l_Component = (Component)Activator.CreateInstance(l_Type);
                l_Component.FromRow(l_Row);
                if (p_Filter == null || p_Filter.Matches(l_Component)) l_List.Add(l_Component);
            }
            return l_List;
        }

        #endregion
    }

    /// <summary>A component of a code table: its key is its code.</summary>
    public abstract class CodeComponent : Component, IComponentCode
    {
        protected CodeComponent() : base("Code", "Code")
        {
        }

        public string Code { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>A collection of components of one table, loaded by the filters set with SetProperty.</summary>
    public abstract class ComponentCollection<T> : IComponentCollection where T : Component, new()
    {
        private readonly List<T> m_Items = new List<T>();
        private readonly Dictionary<string, object> m_Filters = new Dictionary<string, object>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public T this[int p_Index]
        {
            get { return m_Items[p_Index]; }
        }

        public Result SetProperty(string p_Name, object p_Value)
        {
            if (Component.Property(typeof(T), p_Name) == null)
            {
                return new Result(this, 2, ResultSeverity.Error, typeof(T).Name + " has no property " + p_Name);
            }
            m_Filters[p_Name] = p_Value;
            return Result.Success;
        }

        public Result Load()
        {
            DBOperativeCollection l_Filter = new DBOperativeCollection();
            string l_Entity = new T().Entity;
            foreach (var l_Pair in m_Filters)
            {
                l_Filter.Add(new IDOperativeByCommonID("Billing", l_Entity + "." + l_Pair.Key, ComparisonOperator.Equals, l_Pair.Value));
            }
            return Load(l_Filter);
        }

        public Result Load(DBOperativeCollection p_Filter)
        {
            m_Items.Clear();
            m_Items.AddRange(Component.LoadAll(new T().Entity, p_Filter).Cast<T>());
            return m_Items.Count == 0 ? Result.NoDataFound : Result.Success;
        }

        /// <summary>Loads the rows whose property holds the value.</summary>
        protected Result LoadBy(string p_Name, object p_Value)
        {
            m_Filters.Clear();
            Result l_Result = SetProperty(p_Name, p_Value);
            return l_Result.HasFailed ? l_Result : Load();
        }

        public Result Clear()
        {
            m_Items.Clear();
            m_Filters.Clear();
            return Result.Success;
        }

        public Result Add(object p_Item)
        {
            T l_Item = p_Item as T;
            if (l_Item == null) return new Result(this, 2, ResultSeverity.Error, "Not a " + typeof(T).Name);
            m_Items.Add(l_Item);
            return Result.Success;
        }

        public object PrimaryKey { get; set; }

        public Result LoadByKey()
        {
            return Load();
        }

        public Result LoadByID()
        {
            return Load();
        }

        public Result Add()
        {
            return Each(i => i.Add());
        }

        public Result Update()
        {
            return Each(i => i.Update());
        }

        public Result Delete()
        {
            return Each(i => i.Delete());
        }

        public Result CopyFrom(object p_Source)
        {
            m_Items.Clear();
            foreach (object l_Item in (IEnumerable)p_Source) m_Items.Add((T)l_Item);
            return Result.Success;
        }

        private Result Each(Func<T, Result> p_Action)
        {
            Result l_Result = Result.Success;
            foreach (T l_Item in m_Items) l_Result += p_Action(l_Item);
            return l_Result;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    /// <summary>A reference to a formula of the platform's formula table.</summary>
    public class FormulaReference
    {
        private string m_DisplayName;

        public int HandlerKey { get; set; }

        public string DisplayName
        {
            get
            {
                if (m_DisplayName != null) return m_DisplayName;
                Formula l_Formula = new Formula { HandlerKey = HandlerKey };
                return l_Formula.LoadByKey().IsNoDataFound ? NullDefault.StringDefault : l_Formula.DisplayName;
            }
            set { m_DisplayName = value; }
        }

        public Result Clear()
        {
            HandlerKey = NullDefault.IntDefault;
            m_DisplayName = null;
            return Result.Success;
        }
    }

    /// <summary>The platform's formula table: a formula of a work object's event, found by its display name.</summary>
    public class Formula : Component
    {
        public Formula() : base("HandlerKey", "WorkObject", "EventName", "DisplayName")
        {
        }

        public int HandlerKey { get { return Get<int>(); } set { Set(value); } }
        public string WorkObject { get { return Get<string>(); } set { Set(value); } }
        public string EventName { get { return Get<string>(); } set { Set(value); } }
        public string DisplayName { get { return Get<string>(); } set { Set(value); } }
    }
}
