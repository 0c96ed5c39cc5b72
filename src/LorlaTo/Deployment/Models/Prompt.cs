using System;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents the <see langword="class"/> that provide interaction to prompt for user confirmation.
    /// </summary>
    public class Prompt : IPrompt
    {
        /// <summary>
        /// Gets or sets the value for whether the user has confirmed or not.
        /// </summary>
        public Boolean IsConfirmed { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Prompt"/> <see langword="class"/>.
        /// </summary>
        /// <param name="initial">
        /// The <see langword="initial"/> value for whether the user has confirmed or not.
        /// The <see langword="default"/> value is <c>false</c>.
        /// </param>
        public Prompt(Boolean initial = false)
        {
            // IsConfirmed is the only state. With the default argument, a new prompt starts
            // unconfirmed.
            IsConfirmed = initial;
        }
    }
}
