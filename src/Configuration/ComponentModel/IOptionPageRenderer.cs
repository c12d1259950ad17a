using System.Windows.Forms;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Defines a set of members for an option page renderer.
    /// </summary>
    public interface IOptionPageRenderer
    {
        /// <summary>
        /// Renders all options to the present control group.
        /// </summary>
        /// <param name="optionClass">The option session member in 
        /// which we ar rendering the current options.</param>
        /// <param name="filter">A list of enum names to filter the control items.</param>
        /// <returns></returns>
        Control RenderOptions(Options optionClass, params string[] filter);

        /// <summary>
        /// Applies the current changes to the options.
        /// </summary>
        /// <returns></returns>
        bool ApplyChanges();

        /// <summary>
        /// Indicates whether to render the current headline.
        /// </summary>
        bool SkipHeader { get; set; }

        /// <summary>
        /// Gets or sets whether the default or related value of a property is rendered.
        /// </summary>
        bool AllowDefault { get; set; }
    }
}
