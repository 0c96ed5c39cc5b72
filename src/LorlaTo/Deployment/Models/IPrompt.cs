namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Describes a confirmation prompting.
    /// </summary>
    public interface IPrompt
    {
        /// <summary>
        /// Gets or sets a value indicating whether is confirmed.
        /// </summary>
        bool IsConfirmed { get; set; }
    }
}
