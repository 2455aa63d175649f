// Stand-in for the Welririx platform: the commands an applet queues for the browser (tree changes,
// focus, validation messages, message boxes), the tree nodes and the formula utilities.
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web
{
    public delegate Result EventDelegate(params object[] p_Args);

    public class MenuCommand
    {
        public MenuCommand(string p_Text, string p_Handler)
        {
            Text = p_Text;
        }

        public string Text { get; private set; }
        public string ServerRuleParameter { get; set; }
        public int ViewAccessId { get; set; }
    }

    public class TreeNodeWeb
    {
        public TreeNodeWeb(string p_NodeId, string p_Text)
        {
            NodeId = p_NodeId;
            Text = p_Text;
        }

        public string NodeId { get; set; }
        public string Text { get; set; }
        public string IconUrl { get; set; }
        public bool MightHaveChildren { get; set; }
        public List<MenuCommand> ContextMenu { get; } = new List<MenuCommand>();
        public List<TreeNodeWeb> Children { get; } = new List<TreeNodeWeb>();

        public TreeNodeWeb Find(string p_NodeId)
        {
            if (NodeId == p_NodeId) return this;
            return Children.Select(c => c.Find(p_NodeId)).FirstOrDefault(n => n != null);
        }

        public TreeNodeWeb ParentOf(string p_NodeId)
        {
            if (Children.Any(c => c.NodeId == p_NodeId)) return this;
            return Children.Select(c => c.ParentOf(p_NodeId)).FirstOrDefault(n => n != null);
        }

        public override string ToString()
        {
            string l_Menu = ContextMenu.Count > 0 ? " [menu: " + string.Join(", ", ContextMenu.Select(m => m.Text)) + "]" : "";
            return NodeId + " \"" + Text + "\"" + (MightHaveChildren ? " +" : "") + l_Menu;
        }
    }

    public class TreeSelectionState
    {
        public string ActionNodeId { get; set; }
    }

    public abstract class Command
    {
        /// <summary>What the browser shows for the command.</summary>
        public abstract string Describe();
    }

    public class CmdAddTreeNode : Command
    {
        public CmdAddTreeNode(string p_TreeId, string p_ParentNodeId, TreeNodeWeb p_Node, bool p_Expand = false)
        {
            ParentNodeId = p_ParentNodeId;
            Node = p_Node;
        }

        public string ParentNodeId { get; private set; }
        public TreeNodeWeb Node { get; private set; }

        public override string Describe()
        {
            return "tree: add " + Node + " under " + ParentNodeId;
        }
    }

    public class CmdTreeDeleteNode : Command
    {
        public CmdTreeDeleteNode(string p_TreeId, string p_NodeId)
        {
            NodeId = p_NodeId;
        }

        public string NodeId { get; private set; }

        public override string Describe()
        {
            return "tree: delete " + NodeId;
        }
    }

    public class CmdNoMoreTreeNodes : CmdTreeDeleteNode
    {
        public CmdNoMoreTreeNodes(string p_TreeId, string p_NodeId) : base(p_TreeId, p_NodeId)
        {
        }

        public override string Describe()
        {
            return "tree: no more nodes under " + NodeId;
        }
    }

    /// <summary>The node drops its children; expanding it again loads them anew.</summary>
    public class CmdResetNode : CmdTreeDeleteNode
    {
        public CmdResetNode(string p_TreeId, string p_NodeId) : base(p_TreeId, p_NodeId)
        {
        }

        public override string Describe()
        {
            return "tree: reset " + NodeId;
        }
    }

    public class CmdSetFocus : Command
    {
        public CmdSetFocus(string p_ControlId)
        {
            ControlId = p_ControlId;
        }

        public string ControlId { get; private set; }

        public override string Describe()
        {
            return "focus: " + ControlId;
        }
    }

    public class CmdSetValidationMsg : Command
    {
        public CmdSetValidationMsg(string p_ControlId, string p_Message)
        {
            ControlId = p_ControlId;
            Message = p_Message;
        }

        public string ControlId { get; private set; }
        public string Message { get; private set; }

        public override string Describe()
        {
            return "validation: " + ControlId + ": " + Message;
        }
    }

    public class CmdSetInternalButtonDisabled : Command
    {
        public CmdSetInternalButtonDisabled(string p_ButtonId, bool p_Disabled)
        {
            ButtonId = p_ButtonId;
            Disabled = p_Disabled;
        }

        public string ButtonId { get; private set; }
        public bool Disabled { get; private set; }

        public override string Describe()
        {
            return "button " + ButtonId + (Disabled ? " disabled" : " enabled");
        }
    }

    public class CmdShowMessageBox : Command
    {
        public enum MessageBoxType
        {
            OkOnly,
            Information
        }

        public CmdShowMessageBox(string p_Message, MessageBoxType p_Type)
        {
            Message = p_Message;
        }

        public string Message { get; private set; }

        public override string Describe()
        {
            return "message: " + Message;
        }
    }

    /// <summary>Any other thing the host shows: a popup opened or closed, a view swapped.</summary>
    public class CmdNote : Command
    {
        public CmdNote(string p_Text)
        {
            Text = p_Text;
        }

        public string Text { get; private set; }

        public override string Describe()
        {
            return Text;
        }
    }

    public class AppletUtilities
    {
        /// <summary>Finds the formula of the work object's event by its display name; key 0 when there is none.</summary>
        public Result ValidateFormula(SessionUser p_User, string p_WorkObject, string p_EventName, string p_DisplayName, out int p_HandlerKey, out string p_HandlerDisplayName)
        {
            Formula l_Formula = new Formula { WorkObject = p_WorkObject, EventName = p_EventName, DisplayName = Converter.CastToString(p_DisplayName).Trim() };
            Result l_Result = l_Formula.LoadByID();
            p_HandlerKey = l_Result.IsNoDataFound ? NullDefault.IntDefault : l_Formula.HandlerKey;
            p_HandlerDisplayName = l_Result.IsNoDataFound ? NullDefault.StringDefault : l_Formula.DisplayName;
            return l_Result.IsNoDataFound ? Result.Success : l_Result;
        }
    }
}
