/*
 * Saves options objects to XML and restores them by reflection. Write emits an Options element
 * tagged with the object's full type name, and Read scans forward for the first matching element.
 * Both delegate to WriteDataOnly and ReadDataOnly, which walk the properties in the same order and
 * recurse for nested options and collections. Plain values and credentials become attributes of
 * the current element, while collections and nested options become child elements. The
 * enabled-field list of Options objects is kept in an EnabledFields attribute, and passwords can
 * be stored as Base64 of their UTF-8 bytes.
 */
namespace DWLManager.Configuration
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Reflection;
    using System.Xml;

    using DWLManager.Configuration.ComponentModel;
    using DWLManager.Core;
    using DWLManager.Core.Network;

    /// <summary>
    /// <see cref="OptionsSerializer"/> mechanism to serialize and deserialize a <see cref="IOptions"/> object.
    /// </summary>
    internal sealed class OptionsSerializer
    {
        #region Fields
        /// <summary>
        /// Null means no explicit setting, so the getter reads RecoveryOptions from Config on every
        /// access. Once a value is set, it takes precedence.
        /// </summary>
        private bool? _usePasswordEncyption;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionsSerializer"/> class.
        /// </summary>
        public OptionsSerializer()
        {
            return;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether passwords are stored with encryption.
        /// </summary>
        public bool UsePasswordEncryption
        {
            get
            {
                return ((this._usePasswordEncyption != null) ? this._usePasswordEncyption.Value : Config.Query<RecoveryOptions>().UsePasswordEncryption);
            }

            set
            {
                this._usePasswordEncyption = value;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Writes the options.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="writer">The writer.</param>
        public void Write(object options, XmlWriter writer)
        {
            writer.WriteStartElement("Options");

            // Read matches on exactly this full type name, so data written for a type is found
            // again only under the same namespace and name.
            writer.WriteAttributeString("Id", options.GetType().FullName);
            this.WriteDataOnly(options, writer, null);
            
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the options data.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="enabled">The enabled.</param>
        /// <param name="filter">The filter.</param>
        public void WriteDataOnly(object options, XmlWriter writer, string[] enabled, params string[] filter)
        {
            if (options is Options)
            {
                // EnabledFields is written first because XmlWriter accepts attributes only before
                // child content. For example, enabled fields "A" and "B" are written as
                // EnabledFields="A,B".
                var eValues = String.Join(",", ((Options)options).ObtainEnabledValues());
                writer.WriteAttributeString("EnabledFields", eValues);
            }

            var refl = options.GetType();
            var props = GetPropertiesInSaveOrder(refl);

            for (int i = 0; i < props.Length; i++ )
            {
                var pi = props[i];
                var attr = SaveRuleAttribute.GetAttribute(pi);

                // filter excludes names. enabled, when not null, is an allow list: with enabled
                // {"A"}, only property A is considered.
                if (filter.Length != 0 && filter.FirstOrDefault(f => f == pi.Name) != null)
                {
                    continue;
                }

                if (enabled != null && enabled.FirstOrDefault(e => e == pi.Name) == null)
                {
                    continue;
                }

                if (attr == null || attr.Ignore == false)
                {
                    var value = pi.GetValue(options, null);
                    
                    // Null values are not written, so on reading, that property keeps whatever
                    // value the object already holds.
                    if (value != null)
                    {
                        this.Write(writer, attr, pi, value);
                    }
                }
            }
        }

        /// <summary>
        /// Populates the object with saved data.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="reader">The reader.</param>
        public void Read(object options, XmlReader reader)
        {
            var refl = options.GetType();
            var id = refl.FullName;

            // Reading scans forward through the rest of the input, skipping sections of other
            // types, and reads only the first section whose Id matches.
            while (reader.ReadToFollowing("Options"))
            {
                var attr = reader.GetAttribute("Id");

                if (attr == id)
                {
                    this.ReadDataOnly(options, reader);
                    break;
                }
            }
        }

        /// <summary>
        /// Populates the object with saved data.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="filter">The filter.</param>
        public void ReadDataOnly(object options, XmlReader reader, params string[] filter)
        {
            // EnabledFields is read from the element the reader is on, so callers must position
            // the reader on that element first.
            if (options is Options)
            {
                ((Options)options).ReadEnabledValues(reader.GetAttribute("EnabledFields"));
            }

            var props = GetPropertiesInSaveOrder(options.GetType());
            for (int i = 0; i < props.Length; i++)
            {
                var pi = props[i];
                var attr = SaveRuleAttribute.GetAttribute(pi);

                if (filter.Length != 0 && filter.FirstOrDefault(f => f == pi.Name) != null)
                {
                    continue;
                }

                if (attr == null || attr.Ignore == false)
                {
                    // GetPropertiesInSaveOrder gives the same order used when writing, so
                    // attribute values are read before the reader moves into child elements.
                    this.Read(reader, attr, options, pi);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the properties in the order they are written and read: plain values are attributes
        /// of the element, so they go before any child element. The sort is stable, so the declared
        /// order holds otherwise.
        /// </summary>
        private static PropertyInfo[] GetPropertiesInSaveOrder(Type type)
        {
            // OrderBy places false before true, so Standard properties come first. A property
            // without SaveRuleAttribute is ranked by a default-constructed attribute's Rule.
            return type.GetProperties().OrderBy(p => (SaveRuleAttribute.GetAttribute(p) ?? new SaveRuleAttribute()).Rule != SaveRule.Standard).ToArray();
        }

        /// <summary>
        /// Writes the specified values.
        /// </summary>
        private void Write(XmlWriter writer, SaveRuleAttribute attr, PropertyInfo pi, object val)
        {
            // With OnlyEnabled, a nested Options value's own enabled list becomes the allow list
            // for the fields written from it.
            var filter = (attr != null && attr.OnlyEnabled && val is Options) ? ((Options)val).ObtainEnabledValues() : null;
            
            // Write collection
            if (attr != null && attr.Rule == SaveRule.Collection)
            {
                // A collection becomes an element named after the property, holding one child
                // element per item.
                writer.WriteStartElement(pi.Name);
                this.Write(writer, (IList)val, attr.OnlyEnabled);
                writer.WriteEndElement();
            }
            // Write options
            else if (attr != null && attr.Rule == SaveRule.NestedOptions)
            {
                writer.WriteStartElement(pi.Name);
                this.WriteDataOnly(val, writer, filter);
                writer.WriteEndElement();
            }
            else if (val is Credentials)
            {
                // Write credentials
                this.Write(writer, (Credentials)val);
            }
            else
            {
                // Write base
                this.Write(writer, pi.Name, val);
            }
        }

        /// <summary>
        /// Reads the specified options.
        /// </summary>
        private void Read(XmlReader reader, SaveRuleAttribute attr, object options, PropertyInfo pi)
        {
            // Read collection
            if (attr != null && attr.Rule == SaveRule.Collection)
            {
                // ReadToFollowing moves to the next element with the property's name, and
                // ReadSubtree limits further reading to that element.
                if (reader.ReadToFollowing(pi.Name))
                {
                    var r = reader.ReadSubtree();

                    var collection = (IList)pi.GetValue(options, null);
                    var childType = attr.ChildType;

                    // Without ChildType, the existing items are refreshed in place: each one, in
                    // list order, looks for the next element named after its type's short name.
                    // With ChildType, a new item is created for every matching element and
                    // appended to the current list.
                    if (childType == null)
                    {
                        foreach (var o in collection)
                        {
                            if (r.ReadToFollowing(o.GetType().Name))
                            {
                                this.ReadDataOnly(o, r);
                            }
                        }
                    }
                    else
                    {
                        while (r.ReadToFollowing(childType.Name))
                        {
                            if (childType == typeof(string))
                            {
                                var val = reader.GetAttribute("Value");
                                collection.Add(val);
                            }
                            else
                            {
                                var o = Activator.CreateInstance(childType);
                                this.ReadDataOnly(o, r);
                                collection.Add(o);
                            }
                        }
                    }
                }
            }
            else if (attr != null && attr.Rule == SaveRule.NestedOptions)
            {
                if (reader.ReadToFollowing(pi.Name))
                {
                    // ReadSubtree starts before the element, so r.ReadToFollowing puts the subtree
                    // reader on the element itself, where ReadDataOnly reads its attributes. The
                    // nested object is the property's existing instance, filled in place.
                    var r = reader.ReadSubtree();
                    r.ReadToFollowing(pi.Name);
                    this.ReadDataOnly(pi.GetValue(options, null), r);
                }
            }
            else
            {
                // Read base property
                var val = this.Read(pi, reader);
                
                if (val != null)
                {
                    pi.SetValue(options, val, null);
                }
            }
        }

        /// <summary>
        /// Writes the specified values.
        /// </summary>
        private void Write(XmlWriter writer, Credentials credentials)
        {
            if (credentials != null)
            {
                writer.WriteAttributeString("Domain", credentials.Domain);
                writer.WriteAttributeString("UserName", credentials.UserName);
                
                // With UsePasswordEncryption the password is stored as Base64 of its UTF-8 bytes;
                // for example, "abc" becomes "YWJj".
                writer.WriteAttributeString(
                    "Password",
                    this.UsePasswordEncryption ? Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(credentials.Password)) : credentials.Password);
            }
        }

        /// <summary>
        /// Write a collection of objects.
        /// </summary>
        private void Write(XmlWriter writer, IList collection, bool onlyEnabled)
        {
            foreach (var o in collection)
            {
                var rType = o.GetType();
                // Each item's element is named after its runtime type's short name. Strings keep
                // their text in a Value attribute, and other objects write their properties
                // through WriteDataOnly.
                writer.WriteStartElement(rType.Name);

                if (rType == typeof(string))
                {
                    writer.WriteAttributeString("Value", (string)o);
                }
                else
                {
                    var filter = (onlyEnabled && o is Options) ? ((Options)o).ObtainEnabledValues() : null;
                    this.WriteDataOnly(o, writer, filter);
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the specified values.
        /// </summary>
        private void Write(XmlWriter writer, string key, object value)
        {
            if (value != null)
            {
                string val;

                if (value is System.Drawing.Color)
                {
                    var c = (System.Drawing.Color)value;
                    // Colours are stored by name, which Read turns back into a colour with
                    // Color.FromName.
                    val = c.Name;
                }
                else if (value is DateTime)
                {
                    var c = (DateTime)value;
                    // Only the date part is kept, so any time of day is dropped on a round trip.
                    val = c.ToString("yyyy-MM-dd");
                }
                else if (value is Enum)
                {
                    // The enum is stored as its number. Unboxing to int requires an int-based
                    // enum; any other underlying type throws InvalidCastException.
                    val = ((int)value).ToString();
                }
                else
                {
                    // Other values use ToString. A bool gives "True" or "False", which Read
                    // compares case-insensitively.
                    val = value.ToString();
                }

                writer.WriteAttributeString(key, val);
            }
        }

        /// <summary>
        /// Reads the specified property.
        /// </summary>
        /// <param name="pi">The property info.</param>
        /// <param name="reader">The reader.</param>
        private object Read(PropertyInfo pi, XmlReader reader)
        {
            // A missing or empty attribute returns null, and the caller then leaves the property
            // unchanged. Credentials instead require non-empty UserName and Password attributes,
            // and the attribute named after the property is not consulted.
            var val = reader.GetAttribute(pi.Name);

            var isCredentials = pi.PropertyType == typeof(Credentials);

            // No value found
            if ((String.IsNullOrEmpty(val) && !isCredentials) || (isCredentials && (String.IsNullOrEmpty(reader.GetAttribute("UserName")) || String.IsNullOrEmpty(reader.GetAttribute("Password")))))
            {
                return null;
            }

            if (isCredentials)
            {
                var domain = reader.GetAttribute("Domain");
                var userName = reader.GetAttribute("UserName");
                // Base64Decrypt falls back to the raw text, so a password stored unencoded still
                // loads.
                var password = this.UsePasswordEncryption ? Base64Decrypt(reader.GetAttribute("Password")) : reader.GetAttribute("Password");

                return new Credentials(domain, userName, password);
            }
            else
            {
                // Use deserialization of special types
                if (pi.PropertyType.IsEnum)
                {
                    // Enums are parsed back from the number written by the writer.
                    return Int32.Parse(val);
                }
                else if (pi.PropertyType == typeof(bool))
                {
                    return (String.Compare("True", val, true) == 0);
                }
                else if (pi.PropertyType == typeof(Uri))
                {
                    return new Uri(val);
                }
                else if (pi.PropertyType == typeof(System.IO.FileInfo))
                {
                    return new System.IO.FileInfo(val);
                }
                else if (pi.PropertyType == typeof(System.Drawing.Color))
                {
                    return (System.Drawing.Color.FromName(val));
                }
                else
                {
                    // Just change type
                    return Convert.ChangeType(val, pi.PropertyType);
                }
            }
        }

        /// <summary>
        /// Decrypts the specified value.
        /// </summary>
        private string Base64Decrypt(string value)
        {
            string result;

            try
            {
                result = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(value));
            }
            catch (FormatException)
            {
                // Input that is not valid Base64 is returned unchanged instead of failing.
                result = value;
            }

            return result;
        }

        #endregion
    }
}
