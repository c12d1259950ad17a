/*
 * Builds one WinForms TableLayoutPanel per options object by reflecting over its properties,
 * placing a label, an editor control and an optional description for each property that carries an
 * EditorAttribute. Each panel is cached in Pages, keyed by the options instance. RenderOptions
 * must run first for each options object. ApplyChanges later walks every cached panel, copies each
 * editor's value back into the property it was created for, and reports whether any property
 * marked RequiresRestart changed. SpecialProperties is filled during rendering and read by
 * ApplyChanges. Editors must be both IEditor and Control, because the renderer casts between the
 * two.
 */
namespace DWLManager.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using DWLManager.Configuration.ComponentModel;
    using DWLManager.Core.Network;
    using DWLManager.Startup.Resources;
    using DWLManager.Workspace.Forms;

    /// <summary>
    /// Renders all properties of an implementation of <see cref="IOptions"/> to a control.
    /// </summary>
    public sealed class OptionPageRenderer : IOptionPageRenderer
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionPageRenderer"/> class.
        /// </summary>
        public OptionPageRenderer()
        {
            // Pages does two jobs: RenderOptions uses it as a cache, and ApplyChanges uses it as
            // the list of options objects to write back to.
            this.Pages = new Dictionary<Options, Control>();
            // Properties are added here only when a page is first built, because cached renders
            // return before reaching the property loop.
            this.SpecialProperties = new List<PropertyInfo>();
            return;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the header of a page should be skipped.
        /// </summary>
        public bool SkipHeader { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether fields can be deactivated.
        /// </summary>
        public bool AllowDefault { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the mapping of initialized pages. 
        /// </summary>
        internal Dictionary<Options, Control> Pages { get; private set; }

        /// <summary>
        /// Gets all properties that are special, e.g. require a restart when changed.
        /// </summary>
        internal List<PropertyInfo> SpecialProperties { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Queries for the associated page of specified options. If the page does not exist <c>null</c> is returned.
        /// </summary>
        /// <param name="optionClass">The options.</param>
        public Control QueryOptions(Options optionClass)
        {
            // This is a lookup only and never renders a page that is missing.
            if (!this.Pages.ContainsKey(optionClass))
            {
                return null;
            }

            return this.Pages[optionClass];
        }

        /// <summary>
        /// Renders the provided class to a control.
        /// </summary>
        /// <param name="optionClass">The option class.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>Information about the created page.</returns>
        public Control RenderOptions(Options optionClass, params string[] filter)
        {
            // A cached panel is returned unchanged, so passing a different filter on a later call
            // for the same instance has no effect.
            if (this.Pages.ContainsKey(optionClass))
            {
                return this.Pages[optionClass];
            }

            var panel = new TableLayoutPanel();

            // The columns are a 50% left editor column, a fixed 10-pixel gap, a 50% right editor
            // column and an auto-sized fourth column. Two half-width editors share one row group,
            // while full-width editors span columns 0 to 2.
            panel.ColumnCount = 4;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0f));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10.0f));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0f));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            panel.Dock = DockStyle.Fill;

            // half counts layout slots and its parity chooses the left or right column. index
            // feeds TabIndex, so tab order follows render order.
            var half = 0;
            var index = 0;

            if (!this.SkipHeader)
            {
                // The header takes row 0, so editor rows start at 1. With SkipHeader the panel
                // keeps its initial RowCount of zero.
                panel.RowCount = 1;
                // The options type must carry OptionsAttribute, because its LongName is read
                // directly.
                var attr = Attribute.GetCustomAttribute(optionClass.GetType(), typeof(OptionsAttribute)) as OptionsAttribute;

                var sep = new GroupSeparator();
                sep.Text = StringTable.GetString(attr.LongName);
                sep.Margin = new Padding(0, 0, 0, 0);
                sep.Dock = DockStyle.Fill;

                panel.Controls.Add(sep, 0, 0);
                panel.SetColumnSpan(sep, 3);
                panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15.0f));
            }

            var editors = new Dictionary<string, IEditor>();
            var dependentControls = new Dictionary<EditorAttribute, Control>();

            // Iterate all properties
            var properties = optionClass.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                var pi = properties[i];
                // Properties named in filter are skipped here, and properties without an
                // EditorAttribute are skipped just below.
                if (filter.FirstOrDefault(s => s == pi.Name) == null)
                {
                    var editor = Attribute.GetCustomAttribute(pi, typeof(EditorAttribute)) as EditorAttribute;

                    if (editor != null)
                    {
                        // Even half means the left column with new rows; odd half stays on the
                        // previous rows in the right column unless ColSpan is set. Example: for
                        // non-spanning editors A then B, A sees half 0 (left, adds rows) and B
                        // sees half 1 (right, same rows). half is then 2, so the next editor
                        // starts a new row group.
                        var isHalf = (half++ % 2 != 0) ? editor.ColSpan : true;

                        // span is the number of rows this property needs for label, editor and
                        // description. A label without a description gives 2; a label with a
                        // description gives 3.
                        int span = 3;
                        span -= editor.SkipLabel ? 1 : 0;
                        span -= string.IsNullOrEmpty(editor.Description) ? 1 : 0;

                        if (isHalf)
                        {
                            // Only a left-column or spanning editor grows the table. A
                            // right-column editor reuses the rows its left neighbour added,
                            // because all positions are computed relative to RowCount.
                            panel.RowCount += span;
                        }

                        // Render label
                        CheckBox checkBox = null;

                        // With AllowDefault the label becomes a check box that switches the field
                        // on or off; otherwise a plain label is used.
                        if (editor.SkipLabel == false && this.AllowDefault)
                        {
                            checkBox = new CheckBox();
                            checkBox.AutoSize = true;
                            checkBox.Text = StringTable.GetString(editor.DisplayName) + ":";
                            checkBox.TabIndex = index++;
                            checkBox.Margin = new Padding(3, 12, 3, 0);

                            // The label goes in the first row of the group. For example, with
                            // RowCount 4 and span 3 it lands in row 1.
                            panel.Controls.Add(checkBox, isHalf ? 0 : 2, panel.RowCount - span);
                        }
                        else if (!editor.SkipLabel)
                        {
                            var label = new Label();
                            label.AutoSize = true;
                            label.Text = StringTable.GetString(editor.DisplayName) + ":";
                            label.TabIndex = index++;
                            label.Margin = new Padding(0, 12, 3, 0);

                            panel.Controls.Add(label, isHalf ? 0 : 2, panel.RowCount - span);
                        }

                        // Create editor
                        var currentValue = pi.GetValue(optionClass, null);

                        // The editor is initialised from the property's current value.
                        // RelatedProperty is what ApplyChanges later uses to write the value back.
                        var ed = this.CreateEditor(editor, pi);
                        ed.RelatedProperty = pi;
                        ed.SetStandardValues(currentValue);
                        ed.Value = currentValue;

                        Control control = (Control)ed;
                        // Editors are keyed by property name so a DependentOn name can find its
                        // editor. Dictionary.Add throws if a name repeats.
                        editors.Add(ed.RelatedProperty.Name, ed);

                        // Only properties that name both a DependentOn property and a
                        // ValidationFunction type are wired for enabling and disabling below.
                        if (!string.IsNullOrEmpty(editor.DependentOn) && editor.ValidationFunction != null)
                        {
                            dependentControls.Add(editor, control);
                        }

                        if (editor.RequiresRestart)
                        {
                            // This property is recorded so that ApplyChanges reports a restart
                            // when its editor is dirty.
                            this.SpecialProperties.Add(pi);
                        }

                        if (checkBox != null)
                        {
                            // The editor's enabled state comes from the options object's
                            // enabled-field list, and the check box mirrors it. Toggling the box
                            // adds or removes the property name in that list, which
                            // OptionsSerializer stores as EnabledFields.
                            control.Enabled = optionClass.IsEnabled(pi.Name);
                            checkBox.Checked = control.Enabled;

                            checkBox.CheckedChanged += delegate(Object o, EventArgs ev)
                            {
                                control.Enabled = checkBox.Checked;
                                IEditor propertyEditor = ((IEditor)control);
                                if (checkBox.Checked)
                                {
                                    optionClass.AddEnabledValue(propertyEditor.RelatedProperty.Name);
                                }
                                else
                                {
                                    optionClass.RemoveEnabledValue(propertyEditor.RelatedProperty.Name);
                                }
                            };
                        }

                        control.TabIndex = index++;
                        // A non-zero Height from the attribute overrides the control's height;
                        // both branches dock the control to the top.
                        if (editor.Height != 0)
                        {
                            control.Height = editor.Height;
                            control.Dock = DockStyle.Top;
                        }
                        else
                        {
                            control.Dock = DockStyle.Top;
                        }

                        // The editor goes in the row directly below the label row, at RowCount -
                        // span + 1.
                        panel.Controls.Add(control, isHalf ? 0 : 2, panel.RowCount - span + 1);

                        // A description is placed only when span is 3, meaning there is both a
                        // label and a description. It goes in the last row of the group.
                        if (span == 3)
                        {
                            var desc = new Label();
                            desc.AutoSize = true;
                            desc.Text = StringTable.GetString(editor.Description);
                            desc.Margin = new Padding(2, 0, 2, 6);

                            panel.Controls.Add(desc, isHalf ? 0 : 2, panel.RowCount - 1);

                            if (editor.ColSpan)
                            {
                                panel.SetColumnSpan(desc, 3);
                            }
                        }

                        // A spanning editor covers columns 0 to 2. When half started even, the
                        // extra increment keeps it even: half 2 becomes 4, so the next editor
                        // again opens a new left-hand row group.
                        if (editor.ColSpan)
                        {
                            panel.SetColumnSpan(control, 3);

                            // Only skip incrementation when ColSpan=false
                            half++;
                        }

                        // This runs after every property, so a dependency is wired once both the
                        // dependent control and the editor named by DependentOn exist, in either
                        // property order. The control's Enabled is set at once from validating the
                        // current value, then re-evaluated on each ValueChanged.
                        foreach (var dc in dependentControls.Keys)
                        {
                            IEditor edo;

                            if (editors.TryGetValue(dc.DependentOn, out edo))
                            {
                                var fun = (IValidationFunction)Activator.CreateInstance(dc.ValidationFunction);
                                var dependentControl = dependentControls[dc];

                                edo.ValueChanged += delegate(object o, EditorEventArgs ev)
                                {
                                    dependentControl.Enabled = fun.Validate(edo.Value);
                                };

                                dependentControl.Enabled = fun.Validate(edo.Value);
                            }
                        }
                    }
                }
            }

            // The early cache return keeps Add from ever seeing the same instance twice.
            this.Pages.Add(optionClass, panel);

            return panel;
        }

        /// <summary>
        /// Applies changes from a dialog to the object.
        /// </summary>
        public bool ApplyChanges()
        {
            bool restart = false;

            // Every cached page is written back, not only changed ones. Each editor's value is set
            // on that page's options object through RelatedProperty, whether the editor is dirty
            // or not and whatever its check box shows.
            foreach (var p in this.Pages.Keys)
            {
                foreach (var c in this.Pages[p].Controls)
                {
                    // Only direct children that implement IEditor are processed; labels, check
                    // boxes, descriptions and the header are skipped.
                    if (c is IEditor)
                    {
                        var ed = (IEditor)c;

                        // Special properties, e.g. require a restart of the application
                        if (this.SpecialProperties.FirstOrDefault(pi => pi == ed.RelatedProperty) != null)
                        {
                            // restart becomes true as soon as any restart-requiring editor is
                            // dirty and stays true for the rest of the call.
                            if (ed.IsDirty)
                            {
                                restart = true;
                            }
                        }

                        ed.RelatedProperty.SetValue(p, ed.Value, null);
                    }
                }
            }

            return restart;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Finds the correct editor for the property.
        /// </summary>
        /// <param name="attr">The attribute.</param>
        /// <param name="pi">The pi.</param>
        private IEditor CreateEditor(EditorAttribute attr, PropertyInfo pi)
        {
            // Default picks an editor by property type: bool and enums get a drop-down, Color gets
            // a colour picker, Credentials a credentials editor, int or long an IntEditor, and
            // anything else a text editor. The other values choose the named editor directly.
            switch (attr.Editor)
            {
                case PropertyEditor.Default:

                    if (pi.PropertyType == typeof(bool) || pi.PropertyType.IsSubclassOf(typeof(Enum)))
                    {
                        return new DropDownList();
                    }
                    else
                    {
                        if (pi.PropertyType == typeof(System.Drawing.Color))
                        {
                            return new ColorPicker();
                        }
                        else if (pi.PropertyType == typeof(Credentials))
                        {
                            return new CredentialsEditor();
                        }
                        else if (pi.PropertyType == typeof(int) || pi.PropertyType == typeof(long))
                        {
                            return new IntEditor();
                        }
                        else
                        {
                            return new TextEditor();
                        }
                    }

                case PropertyEditor.TextBox:
                    return new TextEditor();
                case PropertyEditor.ComboBox:
                    return new DropDownList();
                case PropertyEditor.ColorPicker:
                    return new ColorPicker();
                case PropertyEditor.CheckBox:
                    break;
                case PropertyEditor.FolderPicker:
                    return new FolderPicker();
                case PropertyEditor.FlagsEditor:
                    return new FlagsEditor();
                case PropertyEditor.CredentialsEditor:
                    return new CredentialsEditor();
                case PropertyEditor.MultilineTextBox:
                    var ted = new TextEditor();
                    ted.Multiline = true;
                    return ted;
                case PropertyEditor.DirectoryTextBox: {
                        var de = new TextEditor();
                        de.AutoCompleteMode = AutoCompleteMode.Append;
                        de.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
                        return de;
                    }
                case PropertyEditor.FilePicker:
                    return new FilePicker();
                case PropertyEditor.LanguageComboBox:
                    return new LanguagesDropDownList();
                case PropertyEditor.EncodingComboBox:
                    return new EncodingDropDownList();
                case PropertyEditor.IntEditor:
                    return new IntEditor();
                case PropertyEditor.Custom:
                    // ControlType is created through its parameterless constructor. The result
                    // must implement IEditor and derive from Control to survive the casts in
                    // RenderOptions.
                    return (IEditor)Activator.CreateInstance(attr.ControlType);
            }

            return null;
        }

        #endregion
    }
}
