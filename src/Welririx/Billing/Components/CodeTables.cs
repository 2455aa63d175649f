// Billing code tables the collections milestones and their actions refer to: each keyed by its code.
using Welririx.Core.Business;

namespace Welririx.Billing
{
    public interface ICollectionsResolution : IComponentCode
    {
    }

    /// <summary>A resolution code of a (non-lien) collections milestone.</summary>
    public class CollectionsResolution : CodeComponent, ICollectionsResolution
    {
    }

    /// <summary>A delinquency resolution code: how a milestone or an alert is resolved.</summary>
    public class DelinquencyResolution : CodeComponent
    {
    }

    /// <summary>An alert a milestone can set.</summary>
    public class AlertDefinition : CodeComponent
    {
    }

    /// <summary>The reason given with a milestone's alert.</summary>
    public class AlertReason : CodeComponent
    {
    }

    /// <summary>A type of log entry a milestone can write.</summary>
    public class LogType : CodeComponent
    {
    }

    /// <summary>A credit rating points code a milestone can give.</summary>
    public class CreditRatingPoints : CodeComponent
    {
    }
}
