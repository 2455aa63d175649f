// Stand-in for the Welririx platform's applet runtime: an applet's components (CompList), state,
// pages and sub-views read from the markup embedded in its assembly, control values and bindings,
// popups and child applets. The host (AppletHost) does the browser's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public class ComponentList
    {
        private readonly Dictionary<string, IComponent> m_Components = new Dictionary<string, IComponent>();

        public void Add(IComponent p_Component, string p_Alias)
        {
            m_Components[p_Alias] = p_Component;
        }

        public IComponent GetByID(string p_Alias)
        {
            IComponent l_Component;
            return p_Alias != null && m_Components.TryGetValue(p_Alias, out l_Component) ? l_Component : null;
        }
    }

    /// <summary>The page side of an applet: commands queued for the browser.</summary>
    public class AppletPage
    {
        private readonly VisualApplet m_Applet;

        public AppletPage(VisualApplet p_Applet)
        {
            m_Applet = p_Applet;
        }

        public List<Command> Commands { get; } = new List<Command>();

        public Result AddCommand(Command p_Command)
        {
            Commands.Add(p_Command);
            if (p_Command is CmdSetValidationMsg)
            {
                WelririxControl l_Control = m_Applet.FindControl(((CmdSetValidationMsg)p_Command).ControlId);
                if (l_Control != null) l_Control.ValidationMessage = ((CmdSetValidationMsg)p_Command).Message;
            }
            Tree l_Tree = m_Applet.Views.SelectMany(v => v.AllControls()).OfType<Tree>().FirstOrDefault();
            if (l_Tree != null) ApplyToTree(l_Tree, p_Command);
            return Result.Success;
        }

        private static void ApplyToTree(Tree p_Tree, Command p_Command)
        {
            if (p_Command is CmdAddTreeNode)
            {
                CmdAddTreeNode l_Add = (CmdAddTreeNode)p_Command;
                TreeNodeWeb l_Parent = p_Tree.RootNode.Find(l_Add.ParentNodeId);
                if (l_Parent == null) return;
                l_Parent.Children.RemoveAll(c => c.NodeId == l_Add.Node.NodeId);
                l_Parent.Children.Add(l_Add.Node);
            }
            else if (p_Command is CmdResetNode)
            {
                TreeNodeWeb l_Node = p_Tree.RootNode.Find(((CmdResetNode)p_Command).NodeId);
                if (l_Node != null) l_Node.Children.Clear();
            }
            else if (p_Command is CmdNoMoreTreeNodes)
            {
                TreeNodeWeb l_Node = p_Tree.RootNode.Find(((CmdNoMoreTreeNodes)p_Command).NodeId);
                if (l_Node != null) l_Node.MightHaveChildren = false;
            }
            else if (p_Command is CmdTreeDeleteNode)
            {
                TreeNodeWeb l_Parent = p_Tree.RootNode.ParentOf(((CmdTreeDeleteNode)p_Command).NodeId);
                if (l_Parent != null) l_Parent.Children.RemoveAll(c => c.NodeId == ((CmdTreeDeleteNode)p_Command).NodeId);
            }
        }
    }

    /// <summary>A page or sub-view loaded from its markup: its code-behind and its controls.</summary>
    public class View
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public System.Web.UI.Control CodeBehind { get; set; }
        public List<WelririxControl> Controls { get; } = new List<WelririxControl>();
        public Dictionary<string, View> SubViews { get; } = new Dictionary<string, View>();

        public IEnumerable<WelririxControl> AllControls()
        {
            foreach (WelririxControl l_Control in Controls)
            {
                yield return l_Control;
                if (l_Control is Grid) foreach (GridColumn l_Column in ((Grid)l_Control).Columns) yield return l_Column;
                View l_Sub;
                if (l_Control.ID != null && SubViews.TryGetValue(l_Control.ID, out l_Sub))
                {
                    foreach (WelririxControl l_Inner in l_Sub.AllControls()) yield return l_Inner;
                }
            }
        }

        private static readonly Regex s_Tag = new Regex(@"<(/?)wx:(\w+)([^>]*?)(/?)>");
        private static readonly Regex s_Attribute = new Regex(@"(\w+)=""([^""]*)""");
        private static readonly Regex s_Inherits = new Regex(@"<%@[^%]*Inherits=""([^""]+)""");

        /// <summary>Reads the markup file named at the end of the url from the assembly's embedded resources.</summary>
        public static View Load(Assembly p_Assembly, string p_Url)
        {
            // ASP.NET loads a user control's markup from its virtual path. This stub instead keeps
            // only the file name, drops every folder of the url, and reads that name from the
            // manifest resources of the given assembly or of a loaded assembly whose name starts
            // with that prefix.
            string l_Name = p_Url.Split('/', '\\').Last();
            Assembly l_Assembly = new[] { p_Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("Welririx")))
                .FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceInfo(l_Name) != null);
            if (l_Assembly == null) return null;
            Stream l_Stream = l_Assembly.GetManifestResourceStream(l_Name);
            string l_Markup;
            using (StreamReader l_Reader = new StreamReader(l_Stream)) l_Markup = l_Reader.ReadToEnd();

            View l_View = new View { Name = l_Name };
            Grid l_Grid = null;
            Tree l_Tree = null;
            // ASP.NET compiles the whole .ascx with its page parser. This stub only picks out wx:
            // tags with regular expressions, so other server controls are skipped and only
            // attribute values in double quotes are read.
            foreach (Match l_Tag in s_Tag.Matches(l_Markup))
            {
                string l_Type = l_Tag.Groups[2].Value;
                if (l_Tag.Groups[1].Value == "/")
                {
                    if (l_Type == "Grid") l_Grid = null;
                    continue;
                }
                Dictionary<string, string> l_Attributes = s_Attribute.Matches(l_Tag.Groups[3].Value).Cast<Match>()
                    .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                if (l_Type == "TreeNode")
                {
                    l_Tree.RootNode.Children.Add(new TreeNodeWeb(l_Attributes["NodeId"], l_Attributes["Text"]));
                    continue;
                }
                Type l_ControlType = typeof(WelririxControl).Assembly.GetType("Welririx.UI.Web.Controls." + l_Type);
                WelririxControl l_Control = (WelririxControl)Activator.CreateInstance(l_ControlType);
                foreach (var l_Pair in l_Attributes)
                {
                    PropertyInfo l_Property = l_ControlType.GetProperty(l_Pair.Key);
                    if (l_Property != null) l_Property.SetValue(l_Control, Component.ChangeType(l_Pair.Value, l_Property.PropertyType), null);
                }
                if (l_Control is GridColumn && l_Grid != null)
                {
                    l_Grid.Columns.Add((GridColumn)l_Control);
                    l_Grid.State.Columns.Add((GridColumn)l_Control);
                    continue;
                }
                if (l_Control is Grid && l_Tag.Groups[4].Value != "/") l_Grid = (Grid)l_Control;
                if (l_Control is Tree) l_Tree = (Tree)l_Control;
                l_View.Controls.Add(l_Control);
            }

            Match l_Inherits = s_Inherits.Match(l_Markup);
            Type l_CodeBehindType = l_Inherits.Success ? l_Assembly.GetType(l_Inherits.Groups[1].Value) : null;
            if (l_CodeBehindType != null)
            {
                l_View.CodeBehind = (System.Web.UI.Control)Activator.CreateInstance(l_CodeBehindType);
                FillFields(l_View);
            }
            return l_View;
        }

        // as ASP.NET does: each control field of the code-behind gets the control of that ID
        private static void FillFields(View p_View)
        {
            for (Type l_Type = p_View.CodeBehind.GetType(); l_Type != null; l_Type = l_Type.BaseType)
            {
                foreach (FieldInfo l_Field in l_Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    WelririxControl l_Control = p_View.AllControls().FirstOrDefault(c => c.ID == l_Field.Name);
                    if (l_Control != null && l_Field.FieldType.IsInstanceOfType(l_Control)) l_Field.SetValue(p_View.CodeBehind, l_Control);
                }
            }
        }
    }

    public abstract class VisualApplet
    {
        private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();
        private static readonly Dictionary<Type, Dictionary<string, string>> s_Strings = new Dictionary<Type, Dictionary<string, string>>();

        protected VisualApplet()
        {
            Page = new AppletPage(this);
            VContext.ControlValues = new ControlValueTable(this);
        }

        public ComponentList CompList { get; } = new ComponentList();
        public SessionUser CurrentUser { get; } = new SessionUser();
        public Context VContext { get; } = new Context();
        public AppletPage Page { get; private set; }
        public AppletHost Host { get; set; }

        /// <summary>The open page, then the popup opened over it.</summary>
        public View MainView { get; private set; }
        public View ModalView { get; private set; }

        public IEnumerable<View> Views
        {
            get { return new[] { MainView, ModalView }.Where(v => v != null); }
        }

        /// <summary>The page the user works on: the popup while one is open.</summary>
        public View TopView
        {
            get { return ModalView ?? MainView; }
        }

        /// <summary>Set by the host on a child applet: the parent's handler that gets the pick.</summary>
        public EventDelegate Callback { get; set; }

        protected string PagePath
        {
            get { return "Billing"; }
        }

        protected virtual string PageUrl
        {
            get { return NullDefault.StringDefault; }
        }

        #region overridables

        public virtual Result InitView()
        {
            return SetViewPage(PageUrl);
        }

        protected virtual Result InitialLoad()
        {
            return Result.Success;
        }

        protected virtual Result InitialLoad(string p_ContainerId)
        {
            return Result.Success;
        }

        protected virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        protected virtual void CleanUpStateSettings()
        {
        }

        public virtual Result ClearForm()
        {
            return Result.Success;
        }

        internal Result RunSetDefaultValues()
        {
            return SetDefaultValues();
        }

        internal void RunCleanUpStateSettings()
        {
            CleanUpStateSettings();
        }

        #endregion

        #region components and state

        protected object NewComponent(string p_Moniker)
        {
            return ServerApplication.NewComponent(p_Moniker, CurrentUser);
        }

        protected object NewComponent(string p_Moniker, SessionUser p_User)
        {
            return ServerApplication.NewComponent(p_Moniker, p_User);
        }

        protected T NewComponent<T>(SessionUser p_User) where T : class
        {
            return ServerApplication.NewComponent<T>(p_User);
        }

        protected void AddToComplist(IComponent p_Component, string p_Alias)
        {
            if (p_Component != null) CompList.Add(p_Component, p_Alias);
        }

        protected void SaveStateValue(string p_Name, object p_Value)
        {
            m_State[p_Name] = p_Value;
        }

        protected object GetStateValue(string p_Name)
        {
            object l_Value;
            return m_State.TryGetValue(p_Name, out l_Value) ? l_Value : null;
        }

        protected T GetStateValue<T>(string p_Name)
        {
            object l_Value = GetStateValue(p_Name);
            return l_Value is T ? (T)l_Value : default(T);
        }

        protected void ClearStateValue(string p_Name)
        {
            m_State.Remove(p_Name);
        }

        #endregion

        #region controls

        public WelririxControl FindControl(string p_Id)
        {
            return TopView == null || string.IsNullOrEmpty(p_Id) ? null : TopView.AllControls().FirstOrDefault(c => c.ID == p_Id);
        }

        protected string GetDecoratedName(string p_Id)
        {
            return FindControl(p_Id) != null ? p_Id : NullDefault.StringDefault;
        }

        /// <summary>The control whose ID is the name, else ends with it, else contains it.</summary>
        public WelririxControl FindControlContaining(string p_Name)
        {
            if (TopView == null || string.IsNullOrEmpty(p_Name)) return null;
            List<WelririxControl> l_Controls = TopView.AllControls().Where(c => c.ID != null).ToList();
            return l_Controls.FirstOrDefault(c => c.ID == p_Name) ?? l_Controls.FirstOrDefault(c => c.ID.EndsWith(p_Name)) ?? l_Controls.FirstOrDefault(c => c.ID.Contains(p_Name));
        }

        public object GetControlValue(string p_Id)
        {
            return ValueOf(FindControl(p_Id));
        }

        protected object GetControlValueContaining(string p_Name)
        {
            return ValueOf(FindControlContaining(p_Name));
        }

        protected Result SetControlValue(string p_Id, object p_Value)
        {
            return SetValue(FindControl(p_Id), p_Id, p_Value);
        }

        protected Result SetControlValueContaining(string p_Name, object p_Value)
        {
            return SetValue(FindControlContaining(p_Name), p_Name, p_Value);
        }

        protected Result EnableControl(string p_Id, bool p_Enable)
        {
            WelririxControl l_Control = FindControl(p_Id);
            if (l_Control == null) return NotFound(p_Id);
            l_Control.Enabled = p_Enable;
            return Result.Success;
        }

        /// <summary>False while a validation message that the applet set stands on a control of the open page.</summary>
        protected bool ValidatePageControls()
        {
            return TopView == null || !TopView.AllControls().Any(c => c.ValidationMessage != null);
        }

        /// <summary>The value a control shows: a grid its state, a tree its selection, an edit box its value or its bound property.</summary>
        public object ValueOf(WelririxControl p_Control)
        {
            if (p_Control == null) return null;
            if (p_Control is Grid) return ((Grid)p_Control).State;
            if (p_Control is Tree) return ((Tree)p_Control).Selection;
            if (p_Control is GridColumn)
            {
                Grid l_Grid = GridOf((GridColumn)p_Control);
                GridState.GridRow l_Editor = l_Grid == null ? null : l_Grid.State.EditorRecord;
                return l_Editor == null || !l_Editor.Cells.Names.Contains(p_Control.ID) ? null : l_Editor.Cells[p_Control].Value;
            }
            if (!(p_Control is EditBox || p_Control is DropDownBox || p_Control is CheckBox)) return p_Control;
            if (p_Control.Value != null) return p_Control.Value;
            return Converter.CastToString(BoundValue(p_Control.Bind));
        }

        internal Result SetValue(WelririxControl p_Control, string p_Id, object p_Value)
        {
            if (p_Control == null) return NotFound(p_Id);
            if (p_Control is GridColumn)
            {
                Grid l_Grid = GridOf((GridColumn)p_Control);
                return l_Grid.State.SetCellValue(GridState.EDITOR_RECORD, (GridColumn)p_Control, p_Value);
            }
            p_Control.Value = Converter.CastToString(p_Value);
            return Result.Success;
        }

        private Grid GridOf(GridColumn p_Column)
        {
            return Views.SelectMany(v => v.AllControls()).OfType<Grid>().FirstOrDefault(g => g.Columns.Contains(p_Column));
        }

        private Result NotFound(string p_Id)
        {
            return new Result(this, 7, ResultSeverity.Error, "Control not found: " + p_Id);
        }

        public object BoundValue(string p_Bind)
        {
            string l_Alias;
            Component l_Component = BoundComponent(p_Bind, out l_Alias);
            return l_Component == null ? null : l_Component.ValueAt(p_Bind.Substring(l_Alias.Length));
        }

        public Component BoundComponent(string p_Bind, out string p_Alias)
        {
            p_Alias = Converter.CastToString(p_Bind).Split('.')[0];
            return CompList.GetByID(p_Alias) as Component;
        }

        /// <summary>What the browser posts before an event: every value shown in a bound control is written to its property.</summary>
        internal void PostControlValues()
        {
            if (TopView == null) return;
            foreach (WelririxControl l_Control in TopView.AllControls().Where(c => !(c is Grid) && !(c is GridColumn) && !string.IsNullOrEmpty(c.Bind)))
            {
                string l_Alias;
                Component l_Component = BoundComponent(l_Control.Bind, out l_Alias);
                if (l_Control.Value == null || l_Component == null) continue;
                l_Component.SetValueAt(l_Control.Bind.Substring(l_Alias.Length), l_Control.Value);
                l_Control.Value = null;
            }
        }

        /// <summary>VContext.ControlValues: each control of the open page by ID, with the value it shows.</summary>
        private class ControlValueTable : Hashtable
        {
            private readonly VisualApplet m_Applet;

            public ControlValueTable(VisualApplet p_Applet)
            {
                m_Applet = p_Applet;
            }

            public override IDictionaryEnumerator GetEnumerator()
            {
                Fill();
                return base.GetEnumerator();
            }

            public override ICollection Keys
            {
                get { Fill(); return base.Keys; }
            }

            private void Fill()
            {
                base.Clear();
                if (m_Applet.TopView == null) return;
                foreach (WelririxControl l_Control in m_Applet.TopView.AllControls().Where(c => !string.IsNullOrEmpty(c.ID))) base[l_Control.ID] = m_Applet.ValueOf(l_Control);
            }
        }

        /// <summary>A grid bound to a CompList collection shows its rows.</summary>
        public void RefreshGrids()
        {
            foreach (Grid l_Grid in Views.SelectMany(v => v.AllControls()).OfType<Grid>().Where(g => !string.IsNullOrEmpty(g.Bind)))
            {
                IComponentCollection l_Collection = CompList.GetByID(l_Grid.Bind) as IComponentCollection;
                if (l_Collection == null) continue;
                l_Grid.State.Rows.Clear();
                foreach (Component l_Item in l_Collection) l_Grid.State.Rows.Add(new GridState.GridRow(l_Grid.State, l_Item.PrimaryKey, l_Item));
            }
        }

        #endregion

        #region pages

        protected Result SetViewPage(string p_Url)
        {
            View l_View = View.Load(GetType().Assembly, p_Url);
            if (l_View == null) return new Result(this, 3, ResultSeverity.Error, "Page not found: " + p_Url);
            MainView = l_View;
            Page.AddCommand(new CmdNote("page: " + l_View.Name));
            return InitialLoad();
        }

        /// <summary>Shows a view built by the host (a plain search) as the page.</summary>
        protected void ShowView(View p_View)
        {
            MainView = p_View;
        }

        protected Result SetViewTabTitle(string p_Title)
        {
            if (MainView != null) MainView.Title = p_Title;
            return Page.AddCommand(new CmdNote("tab: " + p_Title));
        }

        protected Result OpenModalWindow(string p_Url, int p_Width, int p_Height, string p_Title)
        {
            View l_View = View.Load(GetType().Assembly, p_Url);
            if (l_View == null) return new Result(this, 3, ResultSeverity.Error, "Page not found: " + p_Url);
            ModalView = l_View;
            l_View.Title = p_Title;
            Page.AddCommand(new CmdNote("popup opened: " + p_Title + " (" + l_View.Name + ")"));
            return InitialLoad();
        }

        /// <summary>Closes the popup and calls the handler of that name.</summary>
        protected Result CloseModalView(string p_Handler)
        {
            Page.AddCommand(new CmdNote("popup closed: " + (ModalView == null ? "" : ModalView.Title)));
            ModalView = null;
            MethodInfo l_Method = GetType().GetMethod(p_Handler, Type.EmptyTypes);
            return l_Method == null ? Result.Success : (Result)l_Method.Invoke(this, null);
        }

        /// <summary>Loads the view into the container and calls InitialLoad(container).</summary>
        protected Result SwapView(string p_ContainerId, string p_Url)
        {
            WelririxControl l_Container = FindControl(p_ContainerId) as UserControlContainer;
            if (l_Container == null) return NotFound(p_ContainerId);
            View l_View = View.Load(GetType().Assembly, p_Url);
            if (l_View == null) return new Result(this, 3, ResultSeverity.Error, "View not found: " + p_Url);
            View l_Owner = Views.Reverse().First(v => v.AllControls().Contains(l_Container));
            View l_Holder = FindHolder(l_Owner, l_Container);
            l_Holder.SubViews[p_ContainerId] = l_View;
            Page.AddCommand(new CmdNote("view: " + p_ContainerId + " shows " + l_View.Name));
            return InitialLoad(p_ContainerId);
        }

        private static View FindHolder(View p_View, WelririxControl p_Container)
        {
            if (p_View.Controls.Contains(p_Container)) return p_View;
            return p_View.SubViews.Values.Select(v => FindHolder(v, p_Container)).First(v => v != null);
        }

        protected Result OpenMessageBox(string p_Message)
        {
            return OpenMessageBox(p_Message, CmdShowMessageBox.MessageBoxType.OkOnly);
        }

        protected Result OpenMessageBox(string p_Message, CmdShowMessageBox.MessageBoxType p_Type)
        {
            return Page.AddCommand(new CmdShowMessageBox(p_Message, p_Type));
        }

        #endregion

        #region child applets

        /// <summary>Opens the applet of that moniker with those arguments; its pick reaches the callback.</summary>
        protected Result CallChildApplet(string p_Moniker, EventDelegate p_Callback, params object[] p_Args)
        {
            return Host.OpenChild(p_Moniker, p_Callback, p_Args);
        }

        /// <summary>Searches the table behind the Bind of the event's source control.</summary>
        protected Result OpenGenericSearchWindow(EventDelegate p_Callback, bool p_Single, bool p_Close)
        {
            WelririxControl l_Source = FindControl(VContext.SourceID);
            string l_Entity = EntityBehind(l_Source);
            if (l_Entity == null) return new Result(this, 7, ResultSeverity.Error, "No table behind " + VContext.SourceID);
            return Host.OpenSearch(l_Entity, p_Callback, l_Source.ID, l_Source.Bind.Split('.').Last());
        }

        protected Result SystemPopupSearch(string p_Moniker, string p_CommonId)
        {
            string[] l_Path = p_CommonId.Split('.');
            Component l_Owner = Component.TypeOfEntity(l_Path[0]) == null ? null : (Component)Activator.CreateInstance(Component.TypeOfEntity(l_Path[0]));
            object l_Table = l_Owner == null ? null : l_Owner.ValueAt(string.Join(".", l_Path.Skip(1).Take(l_Path.Length - 2)));
            return l_Table is Component ? Host.OpenSearch(((Component)l_Table).Entity, null, VContext.SourceID, l_Path.Last()) : new Result(this, 7, ResultSeverity.Error, "No table behind " + p_CommonId);
        }

        private string EntityBehind(WelririxControl p_Control)
        {
            if (p_Control == null || string.IsNullOrEmpty(p_Control.Bind)) return null;
            string l_Bind = p_Control.Bind;
            object l_Owner;
            if (p_Control is GridColumn)
            {
                Grid l_Grid = GridOf((GridColumn)p_Control);
                Type l_ItemType = l_Grid == null ? null : ItemType(CompList.GetByID(l_Grid.Bind));
                l_Owner = l_ItemType == null ? null : Activator.CreateInstance(l_ItemType);
            }
            else
            {
                string l_Alias;
                l_Owner = BoundComponent(l_Bind, out l_Alias);
                l_Bind = l_Bind.Substring(l_Alias.Length).TrimStart('.');
            }
            string[] l_Names = l_Bind.Split('.');
            object l_Table = l_Owner is Component ? ((Component)l_Owner).ValueAt(string.Join(".", l_Names.Take(l_Names.Length - 1))) : null;
            return l_Table is Component && l_Names.Length > 1 ? ((Component)l_Table).Entity : null;
        }

        private static Type ItemType(object p_Collection)
        {
            for (Type l_Type = p_Collection == null ? null : p_Collection.GetType(); l_Type != null; l_Type = l_Type.BaseType)
            {
                if (l_Type.IsGenericType && l_Type.GetGenericTypeDefinition() == typeof(ComponentCollection<>)) return l_Type.GetGenericArguments()[0];
            }
            return null;
        }

        #endregion

        #region local strings

        /// <summary>The applet's text for the key, read from its "key = text" strings file.</summary>
        protected string LoadLocalString(string p_Key)
        {
            string l_Text;
            return Strings().TryGetValue(Converter.CastToString(p_Key).Trim(), out l_Text) ? l_Text : p_Key;
        }

        protected string LoadLocalString(string p_Key, params string[] p_Args)
        {
            return string.Format(LoadLocalString(p_Key), p_Args);
        }

        protected Result LoadLocalString(ref string p_Text, string p_Key)
        {
            string l_Text;
            if (!Strings().TryGetValue(Converter.CastToString(p_Key).Trim(), out l_Text))
            {
                return new Result(this, 9, ResultSeverity.Error, "No local string " + p_Key);
            }
            p_Text = l_Text;
            return Result.Success;
        }

        private Dictionary<string, string> Strings()
        {
            Dictionary<string, string> l_Strings;
            if (s_Strings.TryGetValue(GetType(), out l_Strings)) return l_Strings;
            s_Strings[GetType()] = l_Strings = new Dictionary<string, string>();
            Stream l_Stream = GetType().Assembly.GetManifestResourceStream(GetType().Name + ".strings");
            if (l_Stream == null) return l_Strings;
            using (StreamReader l_Reader = new StreamReader(l_Stream))
            {
                string l_Line;
                while ((l_Line = l_Reader.ReadLine()) != null)
                {
                    int l_Equals = l_Line.IndexOf('=');
                    if (l_Equals > 0 && !l_Line.TrimStart().StartsWith("#")) l_Strings[l_Line.Substring(0, l_Equals).Trim()] = l_Line.Substring(l_Equals + 1).Trim();
                }
            }
            return l_Strings;
        }

        #endregion
    }
}
