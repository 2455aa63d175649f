/*
 * An ASP.NET user control that declares one grid and eight grid columns but adds no behaviour:
 * Page_Load is empty, so loading it runs only what the base UserControl does.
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
  public class CollectionsSetupMS_CreditRatingPage : System.Web.UI.UserControl {

    /// <summary>
    /// None of these fields is assigned here; ASP.NET fills protected fields whose names match
    /// control IDs in the control's markup, so renaming one breaks that link.
    /// </summary>
    protected Grid grdCreditRate;
    protected GridColumn gcMilestoneCreditRateKey;
    protected GridColumn gcMileStoneKey;
    protected GridColumn gcCreditRatingPointCode;
    protected GridColumn gcCreditRatingConditionalFormula;
    protected GridColumn gdPerformOn;
    protected GridColumn gcAutoGenerate;
    protected GridColumn gcDisplayOrder;
    protected GridColumn gcHandlerKey;
     
    protected void Page_Load(object sender, EventArgs e)
    {

    }
  }
}
