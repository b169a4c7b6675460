/*
 * A list type holding several daily loss configurations, marked for XML serialization.
 */
using BRIRETO.WinForms.ExtList;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    [XmlSerializable]
    public class DailyLossConfigList : List<DailyLossConfig>
    {
    }
}
