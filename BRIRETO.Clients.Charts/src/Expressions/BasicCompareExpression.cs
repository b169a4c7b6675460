/*
 * Builds a boolean comparison from parts (a left name with an optional offset, a sign and a right
 * operand) and keeps the inherited Text in step with them. Each part's setter regenerates Text
 * when its value changes, so Left Close, LeftOffset 1, Sign > and Right 100 give Close[1] > 100.
 * Text may also be edited directly, and BasicMode reports whether it still matches the generated
 * form. XML serialization writes the parts and the text. Reading restores a stored text as is and
 * regenerates it only when none was saved.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRIRETO.Clients.Charts.Expressions
{
    public class BasicCompareExpression : BoolExpression, IXmlSerializable
    {
        private string _left;
        private string _right;
        private int _leftOffset;
        private string _sign = "==";

        public bool BasicMode
        {
            get { return BasicText == Text; }
        }

        [XmlSerializable]
        public string Left
        {
            get { return _left; }
            set
            {
                if (_left != value)
                {
                    _left = value;
                    UpdateText();
                }
            }
        }

        [XmlSerializable]
        public int LeftOffset
        {
            get { return _leftOffset; }
            set
            {
                // Negative offsets are ignored and the previous value stays.
                if (_leftOffset != value && value >= 0)
                {
                    _leftOffset = value;
                    UpdateText();
                }
             }
        }

        [XmlSerializable]
        public string Right
        {
            get { return _right; }
            set
            {
                if (_right != value)
                {
                    _right = value;
                    UpdateText();
                }
            }
        }

        [XmlSerializable]
        public string Sign
        {
            get { return _sign; }
            set
            {
                if (_sign != value)
                {
                    _sign = value;
                    UpdateText();
                }
            }
        }

	    /// <summary>
	    /// True when Right parses as a double in the current culture, such as 100 or 1.5, and false
	    /// for a name such as Open.
	    /// </summary>
	    public bool IsRightConst
	    {
	        get
	        {
	            double temp;
	            return double.TryParse(Right, out temp);
	        }
	    }

        string BasicText
        {
            get
            {
                // An offset of 0 adds nothing, so Left Close, Sign < and Right Open give Close <
                // Open.
                string offset = LeftOffset > 0 ? string.Format("[{0}]", LeftOffset) : string.Empty;
                return string.Format("{0}{3} {1} {2}", Left, Sign, Right, offset);
            }
        }

        public void UpdateText()
        {
            Text = BasicText; 
        }

        public BasicCompareExpression Clone()
        {
            // MemberwiseClone makes a shallow copy, so the copy shares the references held in the
            // base Expression fields, including any compiled type and instance.
            return MemberwiseClone() as BasicCompareExpression;
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }
        public void ReadXml(XmlReader reader)
        {
            // Moves past the wrapper's start element. Child elements are then read straight into
            // the fields, bypassing the setters, so Text is not rebuilt after each part.
            reader.Read();
            string text = string.Empty;
            while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
            {
                switch (reader.Name)
                {
                    case "Left":
                        _left = reader.ReadElementString();
                        break;
                    case "Right":
                        _right = reader.ReadElementString();
                        break;
                    case "LeftOffset":
                        // Unparsable offset text leaves the offset at 0.
                        int.TryParse(reader.ReadElementString(), out _leftOffset);
                        break;
                    case "Sign":
                        _sign = reader.ReadElementString();
                        break;
                    case "Text":
                        text = reader.ReadElementString("Text");
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Consumes the wrapper's end element so the reader is left after this object.
            reader.Read();
            // A saved non-empty Text is kept as is, which preserves hand-edited text; otherwise
            // Text is rebuilt from the parts.
            if (!string.IsNullOrEmpty(text))
            {
                Text = text;
            }
            else
            {
                UpdateText();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("Left", Left);
            writer.WriteElementString("LeftOffset", LeftOffset.ToString());
            writer.WriteElementString("Right", Right);
            writer.WriteElementString("Sign", Sign);
            // Text is written as well so that hand-edited text survives a round trip.
            writer.WriteElementString("Text", Text);
        }

        #endregion
    }
}
