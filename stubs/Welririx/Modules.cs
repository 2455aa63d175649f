// Stand-in for the system's other modules (Resources, CRM, Correspondence, Property) that the
// Collections Setup applet reads: plain components on the in-memory store, with their host lookups.
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.Resources
{
    public interface IContactIdentityBase
    {
        int IdentityKey { get; set; }
    }

    public interface IContactIdentity : IContactIdentityBase, IComponent
    {
        string FirstName { get; set; }
        string MiddleName { get; set; }
        string LastName { get; set; }
    }

    public class ContactIdentity : Component, IContactIdentity
    {
        public ContactIdentity() : base("IdentityKey")
        {
        }

        public int IdentityKey { get { return Get<int>(); } set { Set(value); } }
        public string FirstName { get { return Get<string>(); } set { Set(value); } }
        public string MiddleName { get { return Get<string>(); } set { Set(value); } }
        public string LastName { get { return Get<string>(); } set { Set(value); } }
    }

    public class Contact : Component
    {
        public Contact() : base("ContactKey")
        {
        }

        public int ContactKey { get { return Get<int>(); } set { Set(value); } }
        public ContactIdentity Identity { get { return Ref<ContactIdentity>(); } }
    }

    public interface IEmployeeBase
    {
        string EmployeeID { get; set; }
    }

    public interface IEmployee : IEmployeeBase, IComponent
    {
        string Name { get; set; }
    }

    public class Employee : Component, IEmployee
    {
        public Employee() : base("EmployeeID", "EmployeeID")
        {
        }

        public string EmployeeID { get { return Get<string>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public Contact Contact { get { return Ref<Contact>(); } }
    }

    /// <summary>Host lookup of contact identities, shown on the page and with the filter it is given.</summary>
    public class ContactCustomSearchApplet : SearchApplet
    {
        /// <summary>The filter fills the search criteria; a criterion left at a "none" key (0 or 1) searches all.</summary>
        public Result InitView(string p_Option, string p_Entity, bool p_Single, bool p_Close, string p_PageUrl, DBOperativeCollection p_Filter)
        {
            DBOperativeCollection l_Criteria = new DBOperativeCollection();
            l_Criteria.AddRange(p_Filter.Where(o => !(o.Value is int) || (int)o.Value > 1));
            return InitView(p_Single, p_Close, p_PageUrl, l_Criteria);
        }
    }
}

namespace Welririx.CRM
{
    public interface IServiceRequestType : IComponent
    {
        int RequestTypeKey { get; set; }
        string RequestType { get; set; }
    }

    public class ServiceRequestType : Component, IServiceRequestType
    {
        public ServiceRequestType() : base("RequestTypeKey", "RequestType")
        {
        }

        public int RequestTypeKey { get { return Get<int>(); } set { Set(value); } }
        public string RequestType { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>Host lookup of request types; the pick hands back the request type code.</summary>
    public class RequestTypeLookupApplet : SearchApplet
    {
        public Result InitView(string p_RequestType)
        {
            return InitSearch("ServiceRequestType", null);
        }

        protected override object[] PickResult(Welririx.UI.Web.Controls.GridState p_State)
        {
            return new object[] { p_State.SelectedRows[0].Cells["ServiceRequestType.RequestType"].Value };
        }
    }
}

namespace Welririx.Core.Correspondence
{
    public interface ICorrespondenceProcessSetup : IComponent
    {
        int CorrespondenceProcessSetupKey { get; set; }
        string Name { get; set; }
        Result GetCorrespondenceProcessFromConfig(ref DataTable p_ProcessTypes);
    }

    public class CorrespondenceProcessSetup : Component, ICorrespondenceProcessSetup
    {
        public CorrespondenceProcessSetup() : base("CorrespondenceProcessSetupKey", "Name")
        {
        }

        public int CorrespondenceProcessSetupKey { get { return Get<int>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }

        /// <summary>The configured correspondence processes: ProcessId and ProcessName.</summary>
        public Result GetCorrespondenceProcessFromConfig(ref DataTable p_ProcessTypes)
        {
            p_ProcessTypes = new DataTable();
            p_ProcessTypes.Columns.Add("ProcessId", typeof(int));
            p_ProcessTypes.Columns.Add("ProcessName", typeof(string));
            foreach (CorrespondenceProcessSetup l_Setup in LoadAll(Entity, null))
            {
                p_ProcessTypes.Rows.Add(l_Setup.CorrespondenceProcessSetupKey, l_Setup.Name);
            }
            return Result.Success;
        }
    }

    /// <summary>Host lookup of correspondence setups; the pick hands back the setup key.</summary>
    public class CorrespondenceSetupLookupApplet : SearchApplet
    {
        public Result InitView(bool p_Single, int p_SetupKey, int p_SearchType)
        {
            return InitSearch("CorrespondenceProcessSetup", null);
        }

        protected override object[] PickResult(Welririx.UI.Web.Controls.GridState p_State)
        {
            return new object[] { p_State.SelectedKey };
        }
    }
}

namespace Welririx.Property
{
    public interface ILienResolution : IComponentCode
    {
    }

    public class LienResolution : CodeComponent, ILienResolution
    {
    }
}
