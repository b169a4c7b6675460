/*
 * Chat message templates: a tree of folders holding titled message bodies with an optional hot
 * key (GlobalConfig.MessageTemplates, the first folder being the root the chat menus show).
 * MessageTemplateFolders tells the chat panels when the tree changed or a template was picked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    [XmlSerializable]
    public class MessageTemplate
    {
        [XmlAttribute] public string Title = string.Empty;
        public string Body = string.Empty;
        [XmlAttribute] public Keys Hotkey = Keys.None;

        public override string ToString() => Title;
    }

    [XmlSerializable]
    public class MessageTemplateFolder
    {
        [XmlAttribute] public string Caption = string.Empty;
        public List<MessageTemplateFolder> Folders = new List<MessageTemplateFolder>();
        public List<MessageTemplate> Templates = new List<MessageTemplate>();

        public override string ToString() => Caption;
    }

    [XmlSerializable]
    public class MessageTemplates
    {
        public List<MessageTemplateFolder> Folders = new List<MessageTemplateFolder>();
    }

    public class MessageTemplateSelectedEventArgs : EventArgs
    {
        public MessageTemplateSelectedEventArgs(MessageTemplate template)
        {
            Template = template;
        }

        public MessageTemplate Template { get; }
    }

    public static class MessageTemplateFolders
    {
        public static event EventHandler Changed;
        public static event EventHandler<MessageTemplateSelectedEventArgs> Selected;

        public static void OnChanged() => Changed?.Invoke(null, EventArgs.Empty);

        public static void OnSelected(MessageTemplate template) =>
            Selected?.Invoke(null, new MessageTemplateSelectedEventArgs(template));
    }
}
