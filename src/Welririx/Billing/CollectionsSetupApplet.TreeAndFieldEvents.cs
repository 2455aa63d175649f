/*
 * Handles events from the collections setup tree, the milestone and scheme edit boxes, and the
 * agency and manager search popups. Tree handlers call ParseNode to fill the shared field
 * m_SelectedNode, which the setup views, grids and popup loaders then read. OnContextMenuClick
 * saves that node under "SelectedNodeInfo", and OnCloseWindow reads it back to refresh the tree.
 * Agency and manager assignments exclude each other: setting one through its edit box or its popup
 * blanks the other's fields. Each handler adds step results into one Result with +=, and most
 * steps run only while IsSuccess still holds.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;

namespace Welririx.Billing
{
	public partial class CollectionsSetupApplet : VisualApplet
	{
		#region OnClickNode
		/// <summary>
		/// Takes the tree's action node id, parses it into m_SelectedNode, then picks the right
		/// pane from the node type. Scheme and milestone nodes load a setup view keyed by the node
		/// id. DA node types show an action grid, and ML node types show a milestone grid, each
		/// with its own user control. Any other type blanks the pane. If the tree state cannot be
		/// read, a fatal result is added and no state is saved.
		/// </summary>
		public Welririx.Core.Result OnClickNode()
		{
			Result									l_Result			=		Welririx.Core.Result.Success;
			string									l_strNodeId			=		NullDefault.StringDefault;
			TreeSelectionState						treeState			=		(TreeSelectionState) this.GetControlValueContaining(m_Collections_Tree_Id);
			if (treeState != null) 
			{
				l_strNodeId = treeState.ActionNodeId;
			}
			else
			{
				// This fatal result makes IsSuccess false, so the node id keeps its default value
				// and nothing below runs.
				l_Result += new Result(this, 21, ResultSeverity.Fatal, LoadLocalString("OnClickNodeUnabletoGetTreeState"));
			}

			if (l_Result.IsSuccess)
			{
				// save selected tree state for postback
				this.SaveStateValue("SelectedNodeName", l_strNodeId);
				// m_SelectedNode is a shared field, so this parse also decides what later handlers
				// such as OnLoadCollectionsGroupPopup act on.
				l_Result += ParseNode(l_strNodeId, ref m_SelectedNode);
				if (l_Result.IsSuccess)
				{
					// The parent key of the clicked node is kept in state under GridParentNodeID
					// so it outlives this request.
					this.SaveStateValue("GridParentNodeID", m_SelectedNode.ParentKey);
					switch (m_SelectedNode.NodeType)
					{
						// Scheme
						case COLLECTIONS_NODE_TYPE.Scheme:
                            {
                                // NodeId is held as a string, so it is cast to int here to serve
                                // as the scheme key for the setup view.
                                l_Result += LoadSetupView(m_CollectionsScheme, Converter.CastToInt(m_SelectedNode.NodeId), m_PAGE_VIEW_SCHEME);
                                break;
                            }
						// Milestone leaf nodes
						case COLLECTIONS_NODE_TYPE.Milestone:
                            {
                                // Three steps run in order, each only if the ones before
                                // succeeded: load the milestone view, fill its dropdowns, then
                                // disable its controls.
                                l_Result += LoadSetupView(m_CollectionsMilestone, Converter.CastToInt(m_SelectedNode.NodeId), m_PAGE_VIEW_MILESTONE);
                                if (l_Result.IsSuccess)
                                {
                                    l_Result += LoadMilestoneControls();
                                }
                                if (l_Result.IsSuccess)
                                // disable all controls after loading page
                                {
                                    // DisableMilestoneViewControls returns nothing, so any failure
                                    // inside it never reaches l_Result.
                                    DisableMilestoneViewControls();
                                }
                                break;
                            }
						// Milestone grids - detail actions 
                        case COLLECTIONS_NODE_TYPE.DAServiceRequest: { 
							// Each action-grid case passes a component id and the user control
							// that shows it. The matching ML case further down reuses the same
							// control path; for example, both service request cases load
							// CollectionsSetupMS_ServiceRequest.ascx.
							l_Result += DisplayActionGrid(m_CollectionsMSServiceRequestComp,"/CollectionsSetupMS_ServiceRequest.ascx");
                            break;
                        }
						case COLLECTIONS_NODE_TYPE.DAOneoffCharge: { 
							l_Result += DisplayActionGrid(m_CollectionsMSOneoffChargeComp ,"/CollectionsSetupMS_OneoffCharge.ascx");
                            break;
                        }
						case COLLECTIONS_NODE_TYPE.DALog: { 
							l_Result += DisplayActionGrid(m_CollectionsMSLogComp ,"/CollectionsSetupMS_Log.ascx");
                            break;
                        }
						case COLLECTIONS_NODE_TYPE.DANotice: { 
							l_Result += DisplayActionGrid(m_CollectionsMSNoticeComp ,"/CollectionsSetupMS_Notice.ascx");
                            break;
                        }
						case COLLECTIONS_NODE_TYPE.DAAlert:	 { 
							l_Result += DisplayActionGrid(m_CollectionsMSAlertComp ,"/CollectionsSetupMS_Alert.ascx");
                            break;
                        }
						case COLLECTIONS_NODE_TYPE.DADepositDemand: { 
							l_Result += DisplayActionGrid(m_CollectionsMSDepositChargeComp ,"/CollectionsSetupMS_DepositCharge.ascx");
                            break;
                        }
						case COLLECTIONS_NODE_TYPE.DAOneoffPenalty: { 
							// Unlike its neighbours, this case passes the component id as a
							// literal string instead of a field.
							l_Result += DisplayActionGrid("DelinquencyMSOneoffPenalty","/CollectionsSetupMS_OneoffPenalty.ascx");
                            break;
                        }
						case COLLECTIONS_NODE_TYPE.DACreditRating: { 
							l_Result += DisplayActionGrid(DELINQUENCYMSCREDITRATE_COMP,"/CollectionsSetupMS_CreditRatingPage.ascx");
                            break;
                        }
						// milestone Grids
						case COLLECTIONS_NODE_TYPE.MLServiceRequest: { 
							// Milestone-grid cases pass a collection id instead of a single
							// component id, together with the same control path as the matching
							// action grid.
							l_Result += DisplayMilestoneGrid(m_CollectionsMSServiceRequests, "/CollectionsSetupMS_ServiceRequest.ascx"); 
							break;
						}
						case COLLECTIONS_NODE_TYPE.MLOneoffCharge: { 
							l_Result += DisplayMilestoneGrid(m_CollectionsMSOneoffCharges, "/CollectionsSetupMS_OneoffCharge.ascx"); 
							break;
						}
						case COLLECTIONS_NODE_TYPE.MLLog: { 
							l_Result += DisplayMilestoneGrid(m_CollectionsMSLogs, "/CollectionsSetupMS_Log.ascx"); 
							break;
						}
						case COLLECTIONS_NODE_TYPE.MLNotice: { 
							l_Result += DisplayMilestoneGrid(m_CollectionsMSNotices, "/CollectionsSetupMS_Notice.ascx"); 
							break;
						}
						case COLLECTIONS_NODE_TYPE.MLAlert: { 
							l_Result += DisplayMilestoneGrid(m_CollectionsMSAlerts, "/CollectionsSetupMS_Alert.ascx"); 
							break;
						}
						case COLLECTIONS_NODE_TYPE.MLDepositDemand: { 
							l_Result += DisplayMilestoneGrid(m_CollectionsMSDepositCollection, "/CollectionsSetupMS_DepositCharge.ascx"); 
							break;
						}
						case COLLECTIONS_NODE_TYPE.MLOneoffPenalty: { 
							l_Result += DisplayMilestoneGrid(m_CollectionsMSOneoffPenaltyCollection, "/CollectionsSetupMS_OneoffPenalty.ascx"); 
							break;
						}
						case COLLECTIONS_NODE_TYPE.MLCreditRating: { 
							l_Result += DisplayMilestoneGrid(DELINQUENCYMSCREDITRATE_COLLECTION, "/CollectionsSetupMS_CreditRatingPage.ascx"); 
							break;
						}
						default: {
							// Any node type not listed above, including Setup, puts the blank
							// control into the uccTypes view under PagePath.
							l_Result += SwapView("uccTypes", this.PagePath + "/CollectionsSetupMS_Blank.ascx");
							break;
						}
					}
				}
			}
			return l_Result;
		}
		#endregion
		/// <summary>
		/// Load all the dropdown list
		/// </summary>
		/// <returns></returns>
		private Result LoadMilestoneControls()
		{
			// Runs the seven OnSelect handlers in a fixed order. No success check sits between the
			// calls, so every handler runs even after an earlier one fails, and all their results
			// are combined.
			Result									l_Result		= Welririx.Core.Result.Success;

			l_Result += OnSelectDuration();
			l_Result += OnSelectNextFormula();
			l_Result += OnSelectReversePaymentFormula();
			l_Result += OnSelectDecrementFormula();
			l_Result += OnSelectAutoDecrementFormula();
			l_Result += OnSelectResolveFormula();
			l_Result += OnSelectResolutionCodeFormula();
			return l_Result;
		}

		/// <summary>
		/// Falls back to the raw id when GetDecoratedName gives null or an empty string. For
		/// example, if "abc" decorates to "", the method returns "abc".
		/// </summary>
		private string GetControlContainerId(string id)
		{
			string strContainerId = this.GetDecoratedName(id);
			if (!string.IsNullOrEmpty(strContainerId))
			{
				return strContainerId;
			}
			return id;
		}

		/// <summary>
		/// Used to disable the controls after cmd setview is called. cmd setview fails if inline vb script is used
		/// </summary>
		private void DisableMilestoneViewControls()
		{
			// Walks every entry in VContext.ControlValues and disables each one by its key through
			// EnableControl(key, false). Entries whose value is itself a System.Web.UI.Control are
			// skipped. The walk stops at the first failure and returns silently, so later entries
			// stay enabled.
			Result l_Result = Welririx.Core.Result.Success;

			System.Collections.IDictionaryEnumerator enumControls = this.VContext.ControlValues.GetEnumerator();
			if (enumControls != null)
			{
				while (enumControls.MoveNext())
				{
					if (enumControls.Value is System.Web.UI.Control) 
					{
						continue;
					}
					else
					{
						l_Result += EnableControl(enumControls.Key.ToString(), false);
						// on failure break;
						if (l_Result.HasFailed)
						{
							return;
						}
					}
				}
			}
		}

		#region OnCloseWindow
		/// <summary>
		/// Clears the saved selection and blanks the view. If that works, it refreshes the tree for
		/// the node that OnContextMenuClick saved under SelectedNodeInfo. If no node was saved, it
		/// stops there. If the view swap fails, a fatal NORefresh result is added and the tree is
		/// left as it was.
		/// </summary>
		public Welririx.Core.Result OnCloseWindow()
		{
			Result						l_Result				=		Welririx.Core.Result.Success;
			COLLECTIONS_NODE			l_SelectedNode;

			// clear node selection
			this.SaveStateValue("SelectedNodeName", string.Empty);
			// clear view
			l_Result += SwapView("uccTypes", this.PagePath + "/CollectionsSetupMS_Blank.ascx");
			if (l_Result.IsSuccess)
			{
				object objSelectedNode = GetStateValue("SelectedNodeInfo");
				if (objSelectedNode != null)
				{
					l_SelectedNode = (COLLECTIONS_NODE) objSelectedNode;
					// read data for Selected Node
					l_Result += RefreshTree(l_SelectedNode);

					//update the br Create Collection Group node if this is the 1st Scheme Group.
					if (l_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.Setup)	
					{
						// When CheckforChildren succeeds for the setup node's parent, the setup
						// node is rebuilt as a folder that may have children. The delete command
						// is queued before the add command, which reuses the same id, so the node
						// is replaced and does not appear twice under Root.
						if (CheckforChildren(l_SelectedNode.ParentNodeId).IsSuccess)
						{
							TreeNodeWeb node	= new TreeNodeWeb(m_CollectionsSetup_Node_Id,"Collections Group");
							node.MightHaveChildren = true;
							node.IconUrl	= "folder";
							l_Result += this.Page.AddCommand(new CmdTreeDeleteNode(m_Collections_Tree_Id, m_CollectionsSetup_Node_Id));
							l_Result += this.Page.AddCommand(new CmdAddTreeNode(m_Collections_Tree_Id, "Root", node));
						}
					}
				}
			} 
			else 
			{
				l_Result += new Result(this, ResultCodesApplet.NORefresh, ResultSeverity.Fatal, LoadLocalString("OnCloseWindowUnabletoSwapView"));
			}
			return l_Result;
		}
		#endregion

		#region OnCollectionsAgencyChange
		/// <summary>
		/// Looks up the agency key typed into the edit box. A key above 1 loads a contact identity.
		/// If the identity is found, its full name goes into the name box and both manager fields
		/// are blanked. If it is not found, the name box is blanked and a validation message is
		/// shown. A key of 1 or less just blanks the name box. After all branches, any failure also
		/// blanks the name box.
		/// </summary>
		public Welririx.Core.Result OnCollectionsAgencyChange()
		{
			Result									l_Result			=		Result.Success;
			object									l_Value				=		GetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYEditBox));
			if (l_Value != null) 
			{
				int l_AgencyKey = Core.Converter.CastToInt(l_Value);
				// Only keys greater than 1 are looked up. For example, 5 triggers a load, while 1
				// or 0 only blanks the agency name.
				if (l_AgencyKey > 1)
				{
					IComponent					l_Component		=		(IComponent)NewComponent("Welririx.Resources.ContactIdentity", CurrentUser);
					if (l_Component != null)
					{
						((IContactIdentityBase)l_Component).IdentityKey	=		l_AgencyKey;
						l_Result += l_Component.LoadByKey();
					}
					else 
					{
						l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Fatal, LoadLocalString("OnCollectionsAgencyChangeNullComponent"));
					}

					if (l_Result.IsSuccess)
					{
						// A load can succeed and still find no row, so IsNoDataFound is checked
						// inside the success branch.
						if (!l_Result.IsNoDataFound)
						{
							string l_FullName = NullDefault.StringDefault;
							GetIdentityFullName((IContactIdentity)l_Component, out l_FullName);
							l_Result += SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), l_FullName);
							if (l_Result.IsSuccess)
							{
								l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGEREditBox), NullDefault.StringDefault);
								if (l_Result.IsSuccess)
								{
									l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), NullDefault.StringDefault);
								}
							}
						}
						else
						{
							l_Result += SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), NullDefault.StringDefault);
							if (l_Result.IsSuccess)
							{
								l_Result += SetLocalValidationMessage(m_COLLECTIONSAGENCYEditBox, "InvalidContactIdentityKey");
							}
						}
					}
					else
					{
						l_Result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Fatal, LoadLocalString("OnCollectionsAgencyChangeLoadFailed"));
					}
				}
				else
				{
                    l_Result += SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), NullDefault.StringDefault);
				}
			}
			else
			{
				l_Result += new Result(this, ResultCodesApplet.NOTFoundControl, ResultSeverity.Fatal, LoadLocalString("OnCollectionsAgencyChangeNullValue", m_COLLECTIONSAGENCYEditBox));
			}

			if (!l_Result.IsSuccess)
			{
				l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), NullDefault.StringDefault);
			}
			// A result with code 2016 is logged, and then the whole result is replaced by Success,
			// discarding any earlier errors. After that, a search popup opens on
			// DelinquencyScheme.CollectionsAgency.IdentityKey.
			if (l_Result.Code == 2016)
			{
				ServerApplication.LogEntry("OnCollectionsAgencyChange", l_Result);
				l_Result = Result.Success;
				l_Result +=	SystemPopupSearch(m_COLLECTIONSSCHEMEMoniker, "DelinquencyScheme.CollectionsAgency.IdentityKey");
			}
			return l_Result;
		}
		#endregion

		#region OnCollectionsAgencyPopupClose
		/// <summary>
		/// Called when the agency popup closes, with the popup's GridState as the first argument.
		/// The first selected row's identity key is written straight onto the scheme component. Its
		/// last name goes into the name box, focus moves to the agency edit box, and the manager
		/// fields are blanked. If no arguments are passed or no row is selected, the method returns
		/// Success and changes nothing.
		/// </summary>
		public Welririx.Core.Result OnCollectionsAgencyPopupClose(params object[] p_CollectionsAgency)
		{
			Result									l_Result		=	Result.Success;
			if (p_CollectionsAgency != null && p_CollectionsAgency.Length > 0)
			{
				GridState							l_GridState		=	p_CollectionsAgency[0] as GridState;
				if (l_GridState.SelectedRows.Count > 0) 
				{
					IDelinquencyScheme					l_Component		=	CompList.GetByID(m_CollectionsScheme) as IDelinquencyScheme;
					if (l_Component != null)
					{
						// Cells are looked up by column name, so these names must match the
						// columns of the popup's grid.
						l_Component.CollectionsAgency.IdentityKey			=	Core.Converter.CastToInt(l_GridState.SelectedRows[0].Cells["ContactIdentity.IdentityKey"].Value);
						string								l_AgencyName	=	Core.Converter.CastToString(l_GridState.SelectedRows[0].Cells["ContactIdentity.LastName"].Value);
						l_Result += SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), l_AgencyName);
						l_Result += Page.AddCommand(new CmdSetFocus(GetDecoratedName(m_COLLECTIONSAGENCYEditBox)));

						//Reset Manager value, they are exclusive.
						if (l_Result.IsSuccess)
						{
							l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGEREditBox), NullDefault.StringDefault);
							if (l_Result.IsSuccess)
							{
								l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), NullDefault.StringDefault);
							}
						}

					}
					else		
					{
						l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Fatal, "CollectionsScheme component is NULL in OnCollectionsAgencyPopupClose.");
					}
				}
			}
			return l_Result;
		}
		#endregion

		#region OnCollectionsManagerPopupClose
		/// <summary>
		/// Mirrors the agency popup handler. It writes the first selected row's EmployeeID onto the
		/// scheme component, shows the manager's last name, focuses the manager edit box, then
		/// blanks both agency fields.
		/// </summary>
		public Welririx.Core.Result OnCollectionsManagerPopupClose(params object[] p_Employee)
		{
			Result										l_Result		=	Result.Success;
			if (p_Employee != null && p_Employee.Length > 0)
			{
				GridState								l_GridState		=	p_Employee[0] as GridState;
				if (l_GridState.SelectedRows.Count > 0) 
				{
					IDelinquencyScheme						l_Component		=	CompList.GetByID(m_CollectionsScheme) as IDelinquencyScheme;
					if (l_Component != null)
					{
						l_Component.CollectionsManager.EmployeeID					=	Core.Converter.CastToString(l_GridState.SelectedRows[0].Cells["Employee.EmployeeID"].Value);
						string									l_ManagerName	=	Core.Converter.CastToString(l_GridState.SelectedRows[0].Cells["Employee.Contact.Identity.LastName"].Value);
						l_Result += SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), l_ManagerName);
						l_Result += Page.AddCommand(new CmdSetFocus(GetDecoratedName(m_COLLECTIONSMANAGEREditBox)));

						if (l_Result.IsSuccess)
						{
							//Reset Agency value, they are exclusive.
							l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYEditBox), NullDefault.StringDefault);
							if (l_Result.IsSuccess)
							{
								l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), NullDefault.StringDefault);
							}
						}
					}
					else		
					{
						l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Fatal, "CollectionsScheme component is NULL in OnCollectionsManagerPopupClose.");
					}
				}
			}
			return l_Result;
		}
		#endregion

		#region OnCollectionsManagerChange
		/// <summary>
		/// Mirrors the agency change handler for a string employee id. An empty id skips the lookup
		/// and blanks the manager name. A non-empty id loads the employee with LoadByID. If the
		/// employee is found, its Name is shown and the agency fields are blanked. If not, a
		/// validation message is shown.
		/// </summary>
		public Welririx.Core.Result OnCollectionsManagerChange()
		{
			Result									l_Result		=		Result.Success;
			object									l_Value			=		GetControlValue(GetDecoratedName(m_COLLECTIONSMANAGEREditBox));
			if (l_Value != null) 
			{
				string								l_EmployeeID	=		Core.Converter.CastToString(l_Value);
				if (l_EmployeeID.Length > 0)
				{
					IEmployee						l_Component	=		(IEmployee)NewComponent("Welririx.Resources.Employee", CurrentUser);
					if (l_Component != null)
					{
						l_Component.EmployeeID =	l_EmployeeID;
						l_Result += l_Component.LoadByID();
					}
					else 
					{
						l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Fatal, LoadLocalString("OnCollectionsManagerChangeNullComponent"));
					}
					if (l_Result.IsSuccess)
					{
						if (!l_Result.IsNoDataFound)
						{
							l_Result += SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), l_Component.Name);
							if (l_Result.IsSuccess)
							{
								l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYEditBox), NullDefault.StringDefault);
								if (l_Result.IsSuccess)
								{
									l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), NullDefault.StringDefault);
								}
							}
						}
						else
						{
							l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), NullDefault.StringDefault);
							if (l_Result.IsSuccess)
							{
								l_Result += SetLocalValidationMessage(m_COLLECTIONSMANAGEREditBox, "InvalidEmployeeID");
							}
						}
					}
					else
					{
						l_Result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Fatal, LoadLocalString("OnCollectionsManagerChangeLoadFailed"));
					}
				}
				else
				{
					l_Result += SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), NullDefault.StringDefault);
				}
			}
			else
			{
				l_Result += new Result(this, ResultCodesApplet.NOTFoundControl, ResultSeverity.Fatal, LoadLocalString("OnCollectionsManagerChangeNullValue", m_COLLECTIONSMANAGEREditBox));
			}

			if (!l_Result.IsSuccess)
			{
				l_Result +=	SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), NullDefault.StringDefault);
			}
			// As in the agency handler, code 2016 is logged and reset to Success. A search popup
			// then opens on DelinquencyScheme.CollectionsManager.EmployeeID.
			if (l_Result.Code == 2016) 
			{
				ServerApplication.LogEntry("OnCollectionsManagerChange", l_Result);
				l_Result = Result.Success;
				l_Result +=	SystemPopupSearch(m_COLLECTIONSSCHEMEMoniker, "DelinquencyScheme.CollectionsManager.EmployeeID");
			}
			return l_Result;
		}
		#endregion
		#region OnContextMenuClick
		/// <summary>
		/// The menu text is trimmed and compared against the open and create pairs, and both items
		/// of a pair lead to the same popup loader. Text that matches no pair does nothing. If the
		/// tree state is missing, the method returns Success without acting.
		/// </summary>
		public Welririx.Core.Result OnContextMenuClick(params object[] p_MenuText)
		{
			Result										l_Result			=		Result.Success;
			string										l_strMenu			=		NullDefault.StringDefault;
			if (p_MenuText.Length > 0) 
			{
				l_strMenu				=				Core.Converter.CastToString(p_MenuText[0]).Trim(); 
			}
			// get app context
			TreeSelectionState							treeState			=				(TreeSelectionState) this.GetControlValue(m_Collections_Tree_Id);
			if (treeState != null)
			{
				l_Result += ParseNode(treeState.ActionNodeId, ref m_SelectedNode);
				// The node is saved before the success check, so OnCloseWindow later refreshes
				// whatever node this parse left in m_SelectedNode.
				this.SaveStateValue("SelectedNodeInfo", m_SelectedNode);

				if (l_Result.IsSuccess) 
				{
					if (l_strMenu.Equals(m_OpenGroupContextMenu) || l_strMenu.Equals(m_CreateGroupContextMenu))
					{
						l_Result += OnLoadCollectionsGroupPopup();
					}
					else if (l_strMenu.Equals(m_OpenSchemeContextMenu) || l_strMenu.Equals(m_CreateSchemeContextMenu))
					{
						l_Result += OnLoadCollectionsSchemePopup();
					} 
					else if (l_strMenu.Equals(m_CreateMilestoneContextMenu) || l_strMenu.Equals(m_OpenMilestoneContextMenu))
					{
						l_Result += OnLoadCollectionsMilestonePopup();
					}
				}
			}
			return l_Result;
		}
		#endregion

		#region ValidateResolutionCodeChange
		/// <summary>
		/// Validates change in Resoltuion Code field
		/// </summary>
		/// <returns>Error: if unable to validate resolution code change</returns>
		private Result ValidateResolutionCodeChange(string p_SourceId)
		{
			Result l_Result = Result.Success;

			string l_ResolutionCode = Converter.CastToString(GetControlValue(GetDecoratedName(p_SourceId)));

			if (l_ResolutionCode != NullDefault.StringDefault)
			{
				IComponentCode l_Code;
				// lien or non-lien CollectionResolution
				if (!GetStateValue<bool>("IsLienScheme"))
				{
					l_Code = ServerApplication.NewComponent<ICollectionsResolution>();
				}
				else
				{
					l_Code = ServerApplication.NewComponent<Welririx.Property.ILienResolution>();
				}

				l_Code.Code = l_ResolutionCode;
				// Plain assignment replaces the running result with the Load result. Only Success
				// could have been in it at this point.
				l_Result = l_Code.Load();
				if (l_Result.IsNoDataFound)
				{
					l_Result += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_SourceId), LoadLocalString("InvalidResolutionCode")));
				}
			}
			return l_Result;
		}
		#endregion

		#region OnFormulaModeTextChange
		/// <summary>
		/// The source control's id selects the event name. ValidateFormula then resolves the typed
		/// text into a handler key, and SetFormulaKey records that key for the same control. Each
		/// step runs only if the one before succeeded.
		/// </summary>
		public Welririx.Core.Result OnFormulaModeTextChange()
		{
			Result									l_Result			=		Result.Success;
			string									l_SourceId			=		VContext.SourceID;
			int                                     l_HandlerKey        =       NullDefault.IntDefault;
			string									l_EventName			=       NullDefault.StringDefault;
			string									l_HandlerDisplayName	=		NullDefault.StringDefault;
			string									l_FormulaMode		=		Converter.CastToString(GetControlValue(GetDecoratedName(l_SourceId)));

			l_Result += GetEventName(l_SourceId, out l_EventName);
			if (l_Result.IsSuccess)
			{
				l_Result += ValidateFormula(l_SourceId, l_EventName, l_FormulaMode, ref l_HandlerKey, ref l_HandlerDisplayName);
				if (l_Result.IsSuccess)
				{
					l_Result += SetFormulaKey(l_SourceId, l_HandlerKey);
				}
			}
			return l_Result;
		}
		#endregion

		#region OnLoadCollectionsGroupPopup
		/// <summary>
		/// Reads m_SelectedNode, so a tree handler must have parsed a node first, as
		/// OnContextMenuClick does. The group component is cleared first. A Setup node opens the
		/// add popup under its parent key. Any other node loads the group keyed by NodeId. If no
		/// group is found, a message box is shown; otherwise the update popup opens. Both popups
		/// are 650 by 435.
		/// </summary>
		public Welririx.Core.Result OnLoadCollectionsGroupPopup()
		{
			Result									l_Result			=		Welririx.Core.Result.Success;
			IDelinquencyGroup						l_Group				=		(IDelinquencyGroup) CompList.GetByID(m_CollectionsGroup);
			if (l_Group != null) 
			{
				// reset IAL data first
				l_Result +=	l_Group.Clear();
				if (l_Result.IsSuccess)
				{
					if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.Setup)
					{
						this.SaveStateValue("CurrentPage", CURRENT_PAGE.CollectionsGroup);
						l_Result += OpenCollectionsPopup("/ManageCollectionsGroup.aspx", 650, 435, "Collections Group", "AddCollectionsGroup", m_SelectedNode.ParentKey);
					}
					else
					{
						l_Group.GroupKey = Core.Converter.CastToInt(m_SelectedNode.NodeId);
						// Assignment drops the earlier Clear result, which had already passed its
						// success check.
						l_Result = l_Group.Load();
						if (l_Result.IsSuccess)
						{
							if (l_Result.IsNoDataFound)
							{
								string l_NoDataFoundDescription = NullDefault.StringDefault;
								// The "NoDataFound" text is loaded into a local string, and that
								// text is shown in the message box.
								l_Result +=	LoadLocalString(ref l_NoDataFoundDescription, "NoDataFound");
								l_Result += OpenMessageBox(l_NoDataFoundDescription);
							}
							else
							{
								this.SaveStateValue("CurrentPage", CURRENT_PAGE.CollectionsGroup);
								l_Result += OpenCollectionsPopup("/ManageCollectionsGroup.aspx", 650, 435, "Collections Group", "UpdateCollectionsGroup", m_SelectedNode.ParentKey);
							}
						}
						else
						{
							l_Result +=	new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Fatal, LoadLocalString("OnLoadCollectionsGroupPopupUnableToLoadObj"));
						}
					}
				}
			} 
			else 
			{
				l_Result +=	new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Fatal, LoadLocalString("OnLoadCollectionsGroupPopupUnabletoLoadCollection"));
			}
			return l_Result;
		}
		#endregion
		#region OnValueModeTextChange
		/// <summary>
		/// Resolution code fields go to ValidateResolutionCodeChange. Every other source is treated
		/// as a milestone reference: ValidateMilestone resolves it to a key, which is written to
		/// whichever of the four milestone links matches the decorated source id. A source that
		/// matches none of the four is validated but assigns nothing.
		/// </summary>
		public Welririx.Core.Result OnValueModeTextChange()
		{
			Result									l_Result			=		Welririx.Core.Result.Success;
			string									l_SourceId			=		VContext.SourceID;
			int                                     l_MilestoneKey      =       NullDefault.IntDefault;

			// This test uses EndsWith, while the milestone branches below compare against the full
			// decorated name.
			if (l_SourceId.EndsWith(m_ebRESOLUTIONCODE))
			{
				l_Result += ValidateResolutionCodeChange(l_SourceId);
			}
			else
			{
				l_Result += ValidateMilestone(l_SourceId, Converter.CastToString(GetControlValue(GetDecoratedName(l_SourceId))), ref l_MilestoneKey);
				if (l_Result.IsSuccess)
				{
					IDelinquencyMilestone l_Milestone	= CompList.GetByID(m_CollectionsMilestone) as IDelinquencyMilestone;
					if (l_Milestone != null)
					{
						if (l_SourceId.Equals(GetDecoratedName("ebDecrementMilestone")))
						{
							l_Milestone.DecrementMilestone.MilestoneKey = l_MilestoneKey;
						}
						else if (l_SourceId.Equals(GetDecoratedName("ebNextMilestone")))
						{
							l_Milestone.NextMilestone.MilestoneKey = l_MilestoneKey;
						}  
						else if (l_SourceId.Equals(GetDecoratedName("ebPaymentReverseMilestone")))
						{
							l_Milestone.ReversePayMilestone.MilestoneKey = l_MilestoneKey;
						} 
						else if (l_SourceId.Equals(GetDecoratedName("ebAutoDecrementMilestone")))
						{
							l_Milestone.AutoDecrementMilestone.MilestoneKey = l_MilestoneKey;
						}
					} 
					else		
					{
						l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Fatal, LoadLocalString("OnValueModeTextChangeUnabletoLoadCollection"));
					}
				}
			}
			return l_Result;
		}
		#endregion

		#region OnExpandNode
		/// <summary>
		/// m_SelectedNode is set to the expanded node before LoadChildrenRule runs. If the tree
		/// state is missing, the method returns Success without loading anything.
		/// </summary>
		public Welririx.Core.Result OnExpandNode()
		{
			Result					l_Result				=		Result.Success;
			TreeSelectionState		treeState				=				(TreeSelectionState) this.GetControlValue(m_Collections_Tree_Id);
			if (treeState != null)
			{
				l_Result += ParseNode(treeState.ActionNodeId, ref m_SelectedNode);
				if (l_Result.IsSuccess)
				{
					l_Result += LoadChildrenRule();
				}
			}
			return l_Result;
		}
		#endregion

		#region GetCountNumber
		/// <summary>
		/// p_TableColumn takes the form Table.Column, and the part before the first dot picks the
		/// schema. For example, "Group.Key" builds its schema from "Group" and counts the Key
		/// column. A non-empty p_WhereParameter adds an equality filter on the same column;
		/// otherwise every row is counted. p_iChildCount is set to 0 first, so it has a value even
		/// when a step fails.
		/// </summary>
		public Welririx.Core.Result GetCountNumber(string p_TableColumn, string p_WhereParameter, out int p_iChildCount)
		{
			Result									l_Result			=		Welririx.Core.Result.Success;
			string[]								l_SubStr			=		p_TableColumn.Split('.');
			p_iChildCount = 0;

			// Add Select all condition
			DBOperativeCollection					l_RetrievedCols		=		new DBOperativeCollection();
			if (l_RetrievedCols != null) 
			{
				l_RetrievedCols.Add(new IDOperativeByCommonID(m_FamilyNAME, p_TableColumn));
			}

			// Add Where condition
			DBOperativeCollection					l_wheres			=		new DBOperativeCollection();
			if (p_WhereParameter != null && p_WhereParameter != NullDefault.StringDefault)
			{
				l_wheres.Add(new IDOperativeByCommonID(m_FamilyNAME, p_TableColumn, ComparisonOperator.EqualTo, p_WhereParameter));
			}

			// Search based on request
			CDBSchema								l_Schema				=		new CDBSchema();
			DataSource								l_DataSource			=		new DataSource();
			Welririx.Core.Data.SchemaLoader			l_schemaLoader			=		new Welririx.Core.Data.SchemaLoader(CurrentUser.GetProvider());
			// Each step runs only if the previous one succeeded: build the schema, add to it,
			// initialise the data source, then run the count. A failure in the first step adds no
			// message of its own.
			l_Result +=	l_schemaLoader.GenerateSchemaByCommonID(m_FamilyNAME, l_SubStr[0], ref l_Schema);
			if (l_Result.IsSuccess)
			{
				l_Result += l_schemaLoader.AddToSchemaByCommonID(m_FamilyNAME, l_SubStr[0], ref l_Schema);
				if (l_Result.IsSuccess) 
				{
					l_Result += l_DataSource.Init(l_Schema, CurrentUser.GetProvider());
					if (l_Result.IsSuccess)
					{
						l_Result += l_DataSource.SelectCount(l_RetrievedCols, l_wheres, ref p_iChildCount);
					} 
					else 
					{
						l_Result +=	new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Fatal, LoadLocalString("GetCountNumberUnableoRunStatement"));
					}
				}
				else
				{
					l_Result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Fatal, LoadLocalString("GetCountNumberUnabletoLoadSchema"));
				}
			}
			return l_Result;
		}
		#endregion

		/// <summary>
		/// The search window is given OnResolutionCodePopupClose as its close delegate. The method
		/// returns Success in every case, because nothing from opening the window is added to
		/// l_Result.
		/// </summary>
		public Welririx.Core.Result OnResolutionCodeClick()
		{
			Result l_Result = Result.Success;

			// save value, applet control wipes out current event control
			this.SaveStateValue("SourceId", VContext.SourceID);
			OpenGenericSearchWindow(new EventDelegate(this.OnResolutionCodePopupClose), true, true);

			return l_Result;
		}
	}
}
