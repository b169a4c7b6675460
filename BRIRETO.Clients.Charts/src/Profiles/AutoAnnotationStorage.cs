/*
 * Holds auto annotation providers keyed by "runtime type: name" and reads and writes them as XML.
 * A static registry maps each registered type's short name to its Type. ReadXml uses that registry
 * to pick a serializer for each child element, and Create makes one instance of every registered
 * type. AnnotationIndex groups drawing objects by provider name, tag name and tag value, so
 * annotations that share a tag value can be found or cleared together.
 */
using BRIRETO.Clients.Charts.Details;
using BRIRETO.WinForms.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRIRETO.Clients.Charts.Profiles
{
	public class AutoAnnotationStorage : SortedList<string, IAutoAnnotationProvider>, IXmlSerializable
    {
        #region IXmlSerializable Members

        /// <returns>An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.</returns>
        public XmlSchema GetSchema()
        {
            // Returning null is the usual IXmlSerializable answer when no schema is supplied.
            return null;
        }

        /// <summary>Generates an object from its XML representation.</summary>
        /// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
        public void ReadXml(XmlReader reader)
        {
            // Existing entries are dropped first, so after the call the list holds only what the
            // XML contained.
            Clear();

            // The wrapper's name is remembered so that the loop stops at its matching end tag.
            string elementName = reader.Name;

            if (!reader.IsEmptyElement)
            {
                reader.Read(); // skip wrapper

                // The loop walks the children until it reaches the wrapper's end element or the
                // end of input. Child elements that are not registered are stepped over.
                while (!reader.EOF && (reader.Name != elementName || reader.NodeType != XmlNodeType.EndElement))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string type = reader.Name;

                        try
                        {
                            if (lstAutoAnnotations.ContainsKey(type))
                            {
                                // ReadSubtree confines the serializer to this one element. Closing
                                // it leaves the outer reader on that element's end, so the Read in
                                // finally moves past it.
                                XmlReader subtree = reader.ReadSubtree();
                                try
                                {
                                    var provider =
                                         Serializer.Get( lstAutoAnnotations[ type ] )
                                                   .Deserialize(subtree) as IAutoAnnotationProvider;

                                    // This key has the same format as the one GetProps builds. A
                                    // later element with the same type and name replaces the
                                    // earlier one.
                                    this[provider.GetType() + ": " + provider.Name] = provider;
                                }
                                finally
                                {
                                    subtree.Close();
                                    reader.Read();
                                }
                            }
							else
								reader.Read();
                        }
                        catch (Exception ex)
                        {
                            // A provider that fails to load is traced and skipped, and the
                            // remaining elements are still read.
                            System.Diagnostics.Trace.TraceError("Auto annotation provider '" + type + "' could not be loaded: " + ex);
                        }
                    }
                    else
                        reader.Read();
                }

                // Consumes the wrapper's end tag, so the caller's reader ends up positioned after
                // this object.
                if (reader.NodeType == XmlNodeType.EndElement)
                    reader.Read(); // skip wrapper end node
            }
        }		

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Each provider is written with the serializer for its runtime type. ReadXml can read
            // an element back only if its name matches a registered short type name.
            foreach (IAutoAnnotationProvider p in Values)
			  Serializer.Get( p.GetType() )
                        .Serialize(writer, p, Serializer.Namespaces);                        

        }

		/// <summary>
		/// Yields a fresh instance of each registered type every time it is enumerated. A type
		/// without a public parameterless constructor makes Activator throw.
		/// </summary>
		internal static IEnumerable<IAutoAnnotationProvider> Create()
		{
			return
				from type in lstAutoAnnotations.Values select Activator.CreateInstance(type) as IAutoAnnotationProvider;
		}
		
																   #endregion

        /// <summary>
        /// This registry is shared by every instance and keyed by Type.Name. Two types with the
        /// same short name in different namespaces therefore cannot both register.
        /// </summary>
        private static readonly SortedList<string, Type> lstAutoAnnotations = new SortedList<string, Type>();

        /// <summary>
        /// When a provider with the same key is already stored, its properties are copied onto the
        /// new provider before the old entry is replaced, so the stored settings carry over.
        /// </summary>
        public void GetProps(IAutoAnnotationProvider Provider)
        {
            string key = Provider.GetType().ToString() + @": " + Provider.Name;
            var oldProvider = IndexOfKey( key );
            if (oldProvider > -1)
            {
                Serializer.CopyProps(Values[oldProvider], Provider);
                // The old entry must be removed before Add, because SortedList.Add throws on a
                // duplicate key.
                RemoveAt(oldProvider);
            }
            Add( key, Provider );
        }

		public static void RegisterExternal(Type AutoAnnotationProvider)
		{
			// Only concrete types that implement the interface are registered; any other type is
			// ignored without error. Registering the same short name twice makes SortedList.Add
			// throw.
			if ((AutoAnnotationProvider.GetInterface(typeof(IAutoAnnotationProvider).Name) != null) && (!AutoAnnotationProvider.IsAbstract))
			{
				lstAutoAnnotations.Add(AutoAnnotationProvider.Name, AutoAnnotationProvider);
			}
		}


    }

	/// <summary>
	/// Index keys join the provider name and the tag name, so a provider named X with a tag Y gives
	/// "X.Y". Each key maps tag values to the drawing objects that carry them.
	/// </summary>
	internal class AnnotationIndex
	{
		public class AnnotationList : List<DrawingObject> { }

		private class CategorizedAnnotationList : Dictionary<object, AnnotationList> { }

		private class TaggedAnnotationList : SortedList<string, CategorizedAnnotationList> { }

		private readonly TaggedAnnotationList Index = new TaggedAnnotationList();

		/// <summary>
		/// Annotation.Tag must hold an IAutoAnnotation. A tag whose value is null is not indexed.
		/// </summary>
		public void Add(IAutoAnnotationProvider Provider, DrawingObject Annotation)
		{
			var ann = Annotation.Tag as IAutoAnnotation;
			foreach (string tag in Provider.TagNames)
			{
				var value = ann.GetTag(tag);
				if (value != null)
					Find(Provider, tag, value).Add(Annotation);
			}
		}

		public void Remove(IAutoAnnotationProvider Provider, DrawingObject Annotation)
		{
			var ann = Annotation.Tag as IAutoAnnotation;
			foreach (string tag in Provider.TagNames)
			{
				var value = ann.GetTag(tag);
				if (value != null)
					Find(Provider, tag, value).Remove(Annotation);
			}
		}

		/// <summary>
		/// Empties the list for one tag value. Because Find creates missing lists, this can leave
		/// an empty entry behind.
		/// </summary>
		public void Remove(IAutoAnnotationProvider Provider, string Tag, object Value)
		{
			if (Value != null)
				Find(Provider, Tag, Value).Clear();
		}

		/// <summary>
		/// Drops the value lists for every tag of this provider in one step.
		/// </summary>
		public void Remove(IAutoAnnotationProvider Provider)
		{
			foreach (string tag in Provider.TagNames)
			{
				string name = Provider.Name + "." + tag;
				Index.Remove(name);
			}
		}

		public void Clear()
		{
			Index.Clear();
		}


		/// <summary>
		/// Works as get-or-create: missing name and value levels are added, so any non-null Value
		/// yields a list. Values are matched with the Dictionary's default equality.
		/// </summary>
		public AnnotationList Find(IAutoAnnotationProvider Provider, string Tag, object Value)
		{
			if (Value == null)
				return null;

			CategorizedAnnotationList list = null;
			string name = Provider.Name + "." + Tag;
			if (!Index.TryGetValue(name, out list))
			{
				list = new CategorizedAnnotationList();
				Index.Add(name, list);
			}

			AnnotationList result = null;
			if (!list.TryGetValue(Value, out result))
			{
				result = new AnnotationList();
				list.Add(Value, result);
			}

			return result;
		}
	}
}
