/*
 * License tiers; IsFeatureResolved grants each feature per tier.
 */
namespace LorlaTo.Core.Policies
{
    public enum LicenseType
    {
        Free,
        Home,
        Pro,
        ProTechnician,
        Enterprise,
        EnterpriseTechnician,
        Unlimited
    }
}
