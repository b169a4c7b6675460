/*
 * Adapts an editor ITextBufferReader to the parser's Buffer so the scanner reads straight from
 * editor text. Read and Peek return Buffer.EOF once the reader is at its end. Pos maps onto the
 * reader's Offset, so seeking the buffer moves the reader.
 */
using ActiproSoftware.SyntaxEditor;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor
{
    class TextReaderBuffer : Buffer
    {
        private readonly ITextBufferReader reader;

        public TextReaderBuffer(ITextBufferReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Deliberately does nothing, so the reader stays open for its owner.
        /// </summary>
        protected override void Close()
        {
            //Don't close anything, It should be no other 
        }

        public override int Read()
        {
            if (reader.IsAtEnd)
                return Buffer.EOF;
            else
                return reader.Read();
        }

        public override int Peek()
        {
            if (reader.IsAtEnd)
                return Buffer.EOF;
            else
                return reader.Peek();
        }

        public override int Pos
        {
            get
            {
                return reader.Offset;
            }
            set
            {
                reader.Offset = value;
            }
        }

        public override string GetString(int beg, int end)
        {
            // end is exclusive and is turned into a length; beg 4 and end 9 read 5 characters.
            return reader.GetSubstring(beg, end - beg);
        }
    }
}
