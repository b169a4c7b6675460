/*
 * Moves allocation block definitions between the server and XML or CSV files. Import parses a file
 * into the serializable AllocBlock and AllocBlockItem shapes and renames clashing blocks. It then
 * resolves accounts through Load, filters blocks with GetClearedList and submits them together
 * with the blocks already on the server. Export fetches blocks by name, converts them with Store
 * and writes XML or CSV rows. Results and failures are reported through message dialogs, not
 * return values.
 */
namespace BRIRETO.Clients.WinForms.Classes.Global
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;

    using BRIRETO.Api;
    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Allocation;
    using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
    using BRIRETO.WinForms.Dialogs.Messages;

    public class AllocationBlocksStorage
    {
        static Api.Internal.IGFAdminClient Client => Global.Client;

        #region inner types

        /// <summary>
        /// Public fields let XmlSerializer write the block directly; Rule keeps the API enum value.
        /// </summary>
        [XmlSerializable]
        public class AllocBlock
        {
            public List<AllocBlockItem> Items;
            public string Name;
            public Api.Values.AllocBlock.AllocationRule Rule;
        }

        #endregion

        #region inner types

        /// <summary>
        /// The account is stored as a plain int so the XML carries a number; the ignored AccountID
        /// property only converts to and from it.
        /// </summary>
        [XmlSerializable]
        public class AllocBlockItem
        {
            public int AccountIDValue;
            public int Lots;

            [XmlIgnore]
            public AccountID AccountID
            {
                get => new AccountID(AccountIDValue);
                set => AccountIDValue = value.Value;
            }
        }

        #endregion

        [XmlSerializable]
        public List<AllocBlock> Items = new List<AllocBlock>();

        /// <summary>
        /// Items whose account ID the client cannot resolve are dropped, and then any block left
        /// with no API item templates is dropped as well.
        /// </summary>
        public static IReadOnlyList<UIAllocationBlockTemplate> Load(List<AllocBlock> allocBlocks) =>
            allocBlocks
            .Select(allocBlock => new UIAllocationBlockTemplate(allocBlock.Name, allocBlock.Rule,
                allocBlock.Items.Select(item => new UIAllocationBlockItemTemplate(Client.Accounts.Get(item.AccountID), item.Lots))
                    .Where(item => item.Account != null)
                    .ToList()))
            .Where(allocBlock => allocBlock.ApiItemTemplates.Any())
            .ToList();


        /// <summary>
        /// Does the opposite of Load for export: it copies name, rule, account IDs and lots without
        /// checking that the accounts exist.
        /// </summary>
        static List<AllocBlock> Store(IEnumerable<AllocationBlockTemplate> blockTemplates) =>
            blockTemplates.Select(block => new AllocBlock
            {
                Name = block.Name,
                Rule = block.Rule,
                Items = block.Items.Select(item => new AllocBlockItem
                {
                    AccountID = item.AccountID,
                    Lots = item.Lots
                })
                    .ToList()
            })
            .ToList();

        static AllocBlock FindAB(IEnumerable<AllocBlock> items, string name) => items.FirstOrDefault(ab => string.Equals(ab.Name, name, StringComparison.OrdinalIgnoreCase));

        static IReadOnlyList<AllocationBlockTemplate> ImportFromFile(string filename, List<string> existingNames)
        {
            var allocBlocksFromFile = new List<AllocBlock>();
            var importSerializer = new XmlSerializer(typeof(List<AllocBlock>));
            using TextReader reader = new StreamReader(filename);
            // The extension test is exact, so only a lowercase ".csv" selects the CSV parser;
            // ".CSV" or any other name is read as XML.
            var importItems = Path.GetExtension(filename) == ".csv"
                ? DeserializeFromCsv(filename)
                : (List<AllocBlock>) importSerializer.Deserialize(reader);

            if(importItems != null)
                foreach(var ab in importItems)
                {
                    // Names are checked case-insensitively against blocks already taken from this
                    // file and names on the server. Example: with "Hedge" and "Hedge 1" existing,
                    // an incoming "Hedge" fails twice and becomes "Hedge 2"; the suffix is always
                    // added to the original name.
                    int suffix = 0;
                    string baseName = ab.Name;
                    while(FindAB(allocBlocksFromFile, ab.Name) != null || existingNames.Exists(s => string.Equals(ab.Name, s, StringComparison.OrdinalIgnoreCase)))
                        ab.Name = $"{baseName} {++suffix}";

                    allocBlocksFromFile.Add(ab);
                }

            // Only blocks that survive account and clearing-house filtering are returned, and the
            // success message counts only those.
            return GetClearedList(Load(allocBlocksFromFile)).Select(ui => ui.ToApi()).ToList();
        }

        /// <summary>
        /// Reads allocation definitions from the file and<br/>
        /// merges with already defined.
        /// </summary>
        public static void Import(string filename)
        {
            if(!Client.Connection.Aggregate.IsConnected)
            {
                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Import failed: not connected to TORLAFEN");
                return;
            }

            try
            {
                var existingNames = Client.Allocation.Get().Select(existingAB => existingAB.Name).ToList();
                var fromFile = ImportFromFile(filename, existingNames);
                // Imported blocks come first, followed by every block the server already holds,
                // and the combined list is submitted in one call.
                var imported = fromFile.Concat(Client.Allocation.Get()).ToList();

                Client.Allocation.SubmitBlocks(imported);
                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Operation successful. Definitions imported: {0}", fromFile.Count);
            }
            catch(Exception importException)
            {
                // Any failure, whether file access, parsing, an unknown rule value or submission,
                // ends in this one alert.
                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Import failed: {0}", importException.Message);
            }
        }


        static void ExportToFile(string filename, IEnumerable<AllocationBlockTemplate> src)
        {
            try
            {
                var dst = Store(src);

                using TextWriter writer = new StreamWriter(filename);
                if(Path.GetExtension(filename) == ".csv")
                    SerializeToCsv(writer, dst);
                else
                {
                    var exportSerializer = new XmlSerializer(typeof(List<AllocBlock>));
                    exportSerializer.Serialize(writer, dst);
                }

                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Operation successful. Definitions exported: {0}", dst.Count);
            }
            catch(UnauthorizedAccessException)
            {
                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Access denied, try another location");
            }
            catch(Exception exportException)
            {
                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Error occurred, export cannot be performed: {0}", exportException.Message);
            }
        }

        /// <summary>
        /// Writes one row per item as name,rule,account spec,lots, so a block with no items writes
        /// nothing. Accounts are written by Spec, which is also what DeserializeFromCsv looks them
        /// up by.
        /// </summary>
        static void SerializeToCsv(TextWriter writer, IEnumerable<AllocBlock> blocks)
        {
            foreach(var b in blocks)
                foreach(var item in b.Items)
                {
                    var account = Client.Accounts.Get(item.AccountID);
                    if(account == null) // unknown id
                        throw new Exception("unknown account id");

                    writer.WriteLine("{0},{1},{2},{3}", b.Name, b.Rule, account.Spec, item.Lots);
                }
        }

        /// <summary>
        /// Rows are grouped into blocks by the first column, matched case-sensitively. Example:
        /// "A,&lt;rule&gt;,X,5" and "A,&lt;rule&gt;,Y,3" give one block A with two items, and the
        /// rule comes from the first row of that name only.
        /// </summary>
        static IEnumerable<AllocBlock> DeserializeFromCsv(string filename)
        {
            var dict = new Dictionary<string, AllocBlock>();

            var lines = File.ReadAllLines(filename);
            foreach(var line in lines)
            {
                var items = line.Split(',');
                if(items.Length != 4)
                    throw new Exception("Should be 4 items in a row (ABName,Rule,AccountId,Lots)");

                if(!Array.TrueForAll(items, item => !string.IsNullOrEmpty(item)))
                    throw new Exception("Empty value detected");

                if(!dict.TryGetValue(items[0], out var block))
                    dict[items[0]] = block = new AllocBlock { Name = items[0], Rule = GFEnum<Api.Values.AllocBlock.AllocationRule>.Parse(items[1]) };

                if(block.Items == null)
                    block.Items = new List<AllocBlockItem>();

                // Rows naming unknown accounts are skipped silently, so a block can end with an
                // empty Items list that Load later drops. int.Parse runs only for known accounts.
                var acc = Client.Accounts.Get(items[2]);
                if(acc != null)
                    block.Items.Add(new AllocBlockItem { AccountID = acc.ID, Lots = int.Parse(items[3]) });
            }

            return dict.Values;
        }

        /// <summary>
        /// Writes definition (one per file) to the specified one.
        /// </summary>
        /// <param name="filename">Dst file (.csv to write in .csv format).</param>
        /// <param name="names">Names of allocation blocks to export.</param>
        public static void Export(string filename, string[] names) =>
            names.Select(name => Client.Allocation.Get(name)).ToList().IfAny(blocks => ExportToFile(filename, blocks));


        /// <summary>
        /// Remove account and empty items from the list.<br/>
        /// Remove empty blocks.
        /// </summary>
        internal static IReadOnlyList<UIAllocationBlockTemplate> GetClearedList(IReadOnlyList<UIAllocationBlockTemplate> rawList)
        {
            if(Client == null || !Client.Connection.Aggregate.IsConnected)
                return null;

            // Keeps a block only when the clearing house of its first item's account matches that
            // of at least one wash account. A null clearing house on both sides also counts as a
            // match.
            var templates = rawList.Select(block => new UIAllocationBlockTemplate(block.Name, block.Rule,
                    block.ItemTemplates.Where(item => item.Account != null).ToList()))
                .Where(block => block.ApiItemTemplates.Any())
                .Where(block =>
                {
                    var requiredCH = Client.Accounts.Get(block.ApiItemTemplates.First().AccountID).ClearingHouse?.ID;
                    return Client.Accounts.Wash.Get().Any(wash => wash.ClearingHouse?.ID == requiredCH);
                }).ToList();
            return templates;
        }
    }
}
