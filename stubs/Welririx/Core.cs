// Stand-in for the Welririx platform: results, defaults, conversions, the component factory and the user.
using System;
using System.Collections;
using System.Linq;
using Welririx.Core.Data;

namespace Welririx.Core
{
    public enum ResultSeverity
    {
        Success,
        NoDataFound,
        Information,
        Error,
        Fatal,
        Emergency,
        ApplicationError
    }

    public class Result
    {
        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Description { get; private set; }
        public Exception Exception { get; private set; }

        public Result(object p_Source, long p_Code, ResultSeverity p_Severity, string p_Description, Exception p_Exception = null)
        {
            Code = p_Code;
            Severity = p_Severity;
            Description = p_Description ?? string.Empty;
            Exception = p_Exception;
        }

        public static Result Success
        {
            get { return new Result(null, 0, ResultSeverity.Success, string.Empty); }
        }

        public static Result NoDataFound
        {
            get { return new Result(null, 0, ResultSeverity.NoDataFound, "No data found"); }
        }

        public bool HasFailed
        {
            get { return Severity >= ResultSeverity.Error; }
        }

        public bool IsSuccess
        {
            get { return !HasFailed; }
        }

        public bool IsNoDataFound
        {
            get { return Severity == ResultSeverity.NoDataFound; }
        }

        // The first failure is kept; a success that found no row survives other successes.
        public static Result operator +(Result p_First, Result p_Second)
        {
            if (p_First == null) return p_Second ?? Success;
            if (p_Second == null || p_First.HasFailed) return p_First;
            if (p_Second.HasFailed || p_Second.Severity > p_First.Severity) return p_Second;
            return p_First;
        }

        public override string ToString()
        {
            return HasFailed ? Severity + " " + Code + ": " + Description : Severity.ToString();
        }
    }

    public static class NullDefault
    {
        public const string StringDefault = "";
        public const int IntDefault = 0;
        public const bool BoolDefault = false;
        public const decimal DecimalDefault = 0m;
    }

    public static class Converter
    {
        public static string CastToString(object p_Value)
        {
            return p_Value == null || p_Value is DBNull ? NullDefault.StringDefault : Convert.ToString(p_Value);
        }

        public static int CastToInt(object p_Value)
        {
            if (p_Value is Enum) return Convert.ToInt32(p_Value);
            string l_Value = CastToString(p_Value).Trim();
            int l_Int;
            if (int.TryParse(l_Value, out l_Int)) return l_Int;
            decimal l_Decimal;
            return decimal.TryParse(l_Value, out l_Decimal) ? (int)l_Decimal : NullDefault.IntDefault;
        }

        public static int CastToInt(string p_MemberName, object p_Value)
        {
            return CastToInt(p_Value);
        }

        public static bool StringToBoolean(string p_Value)
        {
            switch (CastToString(p_Value).Trim().ToUpperInvariant())
            {
                case "TRUE": case "Y": case "YES": case "1": return true;
                default: return false;
            }
        }
    }

    public static class SystemConstant
    {
        public enum SYSTEM_FORMULA
        {
            NONE = 1
        }
    }

    public static class MemberName
    {
        public const string RESOURCES = "Resources";
        public const string CONTACT_IDENTITY_IDENTITY_KEY = "ContactIdentity.IdentityKey";
        public const string LINE_ITEM_SETUP_KEY = "LineItemSetupKey";
    }

    /// <summary>The signed-in user: the licence check refuses, the provider is the in-memory store.</summary>
    public class SessionUser
    {
        public bool HasLicense(string p_Product)
        {
            return false;
        }

        public DataStore GetProvider()
        {
            return DataStore.Current;
        }
    }

    /// <summary>The request context of an applet.</summary>
    public class Context
    {
        public IDictionary Session { get; } = new Hashtable();
        public IDictionary ControlValues { get; set; } = new Hashtable();
        public string SourceID { get; set; } = NullDefault.StringDefault;
        public string InstanceId { get; } = Guid.NewGuid().ToString("N");
    }

    public static class ServerApplication
    {
        public static object NewComponent(string p_Moniker, object p_User)
        {
            return NewComponent(p_Moniker, null, p_User);
        }

        public static object NewComponent(string p_Moniker, object p_Owner, object p_User)
        {
            Type l_Type = FindType(t => t.FullName == p_Moniker);
            return l_Type == null ? null : Activator.CreateInstance(l_Type);
        }

        public static T NewComponent<T>(object p_User = null) where T : class
        {
            Type l_Type = FindType(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null);
            return l_Type == null ? null : (T)Activator.CreateInstance(l_Type);
        }

        public static Type FindType(Func<Type, bool> p_Match)
        {
            LoadAssemblies();
            foreach (var l_Assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("Welririx")))
            {
                Type[] l_Types;
                try { l_Types = l_Assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { l_Types = e.Types.Where(t => t != null).ToArray(); }
                Type l_Found = l_Types.FirstOrDefault(p_Match);
                if (l_Found != null) return l_Found;
            }
            return null;
        }

        private static bool s_Loaded;

        // the applets' assemblies beside the program are loaded, as the host loads its plug-ins
        private static void LoadAssemblies()
        {
            if (s_Loaded) return;
            s_Loaded = true;
            foreach (string l_File in System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Welririx*.dll"))
            {
                System.Reflection.Assembly.Load(System.Reflection.AssemblyName.GetAssemblyName(l_File));
            }
        }

        /// <summary>The stand-in keeps no log: the console shows each result.</summary>
        public static void LogEntry(string p_Where, Result p_Result)
        {
        }
    }
}

namespace Welririx.Core.Entity
{
    public static class ResourcesEntity
    {
        public const string CONTACT_IDENTITY = "ContactIdentity";
    }
}
