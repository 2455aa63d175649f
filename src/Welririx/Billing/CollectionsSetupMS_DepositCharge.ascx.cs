/*
 * An ASP.NET user control with no fields and an empty Page_Load, so loading it runs no code beyond
 * the base UserControl.
 */
#region

using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;

using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

#endregion

namespace Welririx.Billing {
  public class CollectionsSetupMS_DepositCharge : System.Web.UI.UserControl {
    protected void Page_Load(object sender, EventArgs e) {
    }
  }
}
