/*
 * Reads and writes per-market lists of indicator items stored in XML: a system file under
 * modules/tape_config and a per-user file under the user's directory. Each file is parsed lazily
 * into a KeyStaticsConfig holding a selected map and an available map, both keyed by the child
 * element names of the Handicap root. The user config comes from the new user file, else the older
 * user file, else the system file. The getters fill in missing markets from the system config, and
 * IndicatorChanged stores a new selection and writes both lists back to the new user file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using static PrefabComponent.Util.PrivotecContextHelper;

namespace PrefabComponent.Business;

/// <summary>
/// One indicator entry; equality and hashing use only Id, so the Contains check in
/// GetUserAvaibleConfig treats items with the same Id as equal even if their names or colors
/// differ.
/// </summary>
public class KeyStaticsItem
{
    public string Name { get; set; }
    public string Id { get; set; }
    public string IndexId { get; set; }
    public string Color { get; set; }
    public string Format { get; set; }
    public string Type { get; set; }

    /// <summary>
    /// Two items whose Ids are both null count as equal.
    /// </summary>
    public bool Equals(KeyStaticsItem other)
    {
        return other != null && Id == other.Id;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as KeyStaticsItem);
    }

    public override int GetHashCode()
    {
        // A null Id hashes to 0, consistent with Equals.
        return Id?.GetHashCode() ?? 0;
    }
}

public class KeyStaticsConfig
{
    /// <summary>
    /// Both maps go from a market element name to that market's item list.
    /// </summary>
    public Dictionary<string, ICollection<KeyStaticsItem>> SelectedOptions { get; set; }
    public Dictionary<string, ICollection<KeyStaticsItem>> AvailableOptions { get; set; }
}

internal class KeyStaticsDataType
{
    public static readonly string QuoteField = "quote_field";
    public static readonly string DataApi = "data_api_field";
}

public class KeyStaticsConfigManager
{
    private readonly string _systemConfigDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "modules", "tape_config");
    /// <summary>
    /// Static, so it is built from the current user name once, when the type is first initialized,
    /// and does not change afterwards.
    /// </summary>
    private static readonly string _userDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users", PrivotecContext.UserInfo.UserName);

    /// <summary>
    /// Older file name, used only as a read fallback; saves always go to the new path.
    /// </summary>
    private readonly string _oldUserConfigPath = Path.Combine(_userDirectory, "StatusBoardConfig.xml");
    private readonly string _newUserConfigPath = Path.Combine(_userDirectory, "KeyStaticsConfig.xml");

    private static KeyStaticsConfigManager _keyStaticsManager;

    /// <summary>
    /// Creates the shared instance on first access.
    /// </summary>
    public static KeyStaticsConfigManager KeyStaticsManagerInstance
    {
        get
        {
            if (_keyStaticsManager == null)
            {
                _keyStaticsManager = new KeyStaticsConfigManager();
            }
            return _keyStaticsManager;
        }
    }

    private KeyStaticsConfig _systemConfig;
    private KeyStaticsConfig _userConfig;

    /// <summary>
    /// Parsed on first access and cached for the manager's lifetime.
    /// </summary>
    public KeyStaticsConfig SystemConfig
    {
        get
        {
            if (_systemConfig == null)
            {
                _systemConfig = ParseConfig(_systemConfigDir, "SystemStatusBoardConfig.xml");
            }
            return _systemConfig;
        }
    }
    /// <summary>
    /// Selected lists come from each market's StatusBoard element, available lists from its
    /// StatusBoard_Nomal_Add element.
    /// </summary>
    private static KeyStaticsConfig ParseConfig(string fileDir, string fileName)
    {
        var doc = PrivotecContext.ToolSet.XmlHelper.LoadXml(fileDir, fileName);
        return new KeyStaticsConfig
        {
            SelectedOptions = ParseOptions(doc, "StatusBoard"),
            AvailableOptions = ParseOptions(doc, "StatusBoard_Nomal_Add")
        };
    }

    public KeyStaticsConfig UserConfig
    {
        get
        {
            if (_userConfig == null)
            {
                if (File.Exists(_newUserConfigPath))
                {
                    _userConfig = ParseConfig(_userDirectory, "KeyStaticsConfig.xml");
                }
                else if (File.Exists(_oldUserConfigPath))
                {
                    _userConfig = ParseConfig(_userDirectory, "StatusBoardConfig.xml");
                }
                else
                {
                    // With no user file, the system file is parsed again, so the user config
                    // starts as separate dictionaries and lists.
                    _userConfig = ParseConfig(_systemConfigDir, "SystemStatusBoardConfig.xml");
                }
            }
            return _userConfig;
        }
    }

    /// <summary>
    /// Adds one entry per child element of Handicap, keyed by element name; Dictionary.Add throws
    /// if two children share a name.
    /// </summary>
    private static Dictionary<string, ICollection<KeyStaticsItem>> ParseOptions(XmlDocument doc, string nodeName)
    {
        var options = new Dictionary<string, ICollection<KeyStaticsItem>>();

        foreach (XmlElement node in doc.SelectSingleNode("Handicap").ChildNodes)
        {
            options.Add(node.Name, ParseItemFromNode(node.SelectSingleNode(nodeName)));
        }

        return options;
    }

    /// <summary>
    /// The name, id, color and format attributes are required, since a missing one makes the
    /// indexer return null before .Value; type and index_id default to empty strings.
    /// </summary>
    private static List<KeyStaticsItem> ParseItemFromNode(XmlNode ParentNode)
    {
        var indicatorItems = new List<KeyStaticsItem>();

        foreach (XmlNode node in ParentNode.ChildNodes)
        {
            var indicatorInfo = new KeyStaticsItem
            {
                Name = node.Attributes["name"].Value,
                Id = node.Attributes["id"].Value,
                Color = node.Attributes["color"].Value,
                Format = node.Attributes["format"].Value,
                Type = node.Attributes.GetNamedItem("type")?.Value ?? string.Empty,
                IndexId = node.Attributes.GetNamedItem("index_id")?.Value ?? string.Empty
            };
            indicatorItems.Add(indicatorInfo);
        }
        return indicatorItems;
    }

    /// <summary>
    /// Rebuilds the available list as system available plus system selected, minus anything the
    /// user has selected, compared by Id. For example, system available {A,B}, system selected {C}
    /// and user selected {B} give available {A,C}. A market that is missing from the system config
    /// throws KeyNotFoundException.
    /// </summary>
    public IEnumerable<KeyStaticsItem> GetUserAvaibleConfig(string marketKey)
    {
        if (!UserConfig.SelectedOptions.ContainsKey(marketKey))
        {
            // A missing market is seeded with the system's own list objects, not copies.
            UserConfig.AvailableOptions[marketKey] = SystemConfig.AvailableOptions[marketKey];
            UserConfig.SelectedOptions[marketKey] = SystemConfig.SelectedOptions[marketKey];
        }
        var combinationList = SystemConfig.AvailableOptions[marketKey].ToList();
        combinationList.AddRange(SystemConfig.SelectedOptions[marketKey]);
        UserConfig.AvailableOptions[marketKey] = combinationList.Where(each => !UserConfig.SelectedOptions[marketKey].Contains(each)).ToList();

        return UserConfig.AvailableOptions[marketKey];
    }

    /// <summary>
    /// Seeds a missing market the same way as GetUserAvaibleConfig, but returns the selected list
    /// without recomputing anything.
    /// </summary>
    public IEnumerable<KeyStaticsItem> GetUserSelectedConfig(string marketKey)
    {
        if (!UserConfig.SelectedOptions.ContainsKey(marketKey))
        {
            UserConfig.AvailableOptions[marketKey] = SystemConfig.AvailableOptions[marketKey];
            UserConfig.SelectedOptions[marketKey] = SystemConfig.SelectedOptions[marketKey];
        }
        return UserConfig.SelectedOptions[marketKey];
    }

    public IEnumerable<KeyStaticsItem> GetSystemAvaibleConfig(string marketKey)
    {
        return SystemConfig.AvailableOptions[marketKey];
    }
    public IEnumerable<KeyStaticsItem> GetSystemSelectedConfig(string marketKey)
    {
        return SystemConfig.SelectedOptions[marketKey];
    }

    /// <summary>
    /// The template is the new user file if it exists, else the system file, never the older user
    /// file. Only markets present in both user maps are rewritten; the others keep the template's
    /// contents.
    /// </summary>
    private void SaveUserConfig()
    {
        XmlDocument doc = File.Exists(_newUserConfigPath) ?
            PrivotecContext.ToolSet.XmlHelper.LoadXml(_userDirectory, "KeyStaticsConfig.xml") :
            PrivotecContext.ToolSet.XmlHelper.LoadXml(_systemConfigDir, "SystemStatusBoardConfig.xml");

        foreach (XmlElement node in doc.SelectSingleNode("Handicap").ChildNodes)
        {
            if (UserConfig.SelectedOptions.ContainsKey(node.Name) && UserConfig.AvailableOptions.ContainsKey(node.Name))
            {
                var selectedNodes = node.SelectSingleNode("StatusBoard");
                {
                    // XmlNode.RemoveAll clears the element's children and attributes before the
                    // items are added again.
                    selectedNodes.RemoveAll();
                    foreach (KeyStaticsItem indicator in UserConfig.SelectedOptions[node.Name])
                    {
                        var newnode = doc.CreateElement("item");
                        selectedNodes.AppendChild(CreateConfigNode(newnode, indicator));
                    }
                }

                var availableNodes = node.SelectSingleNode("StatusBoard_Nomal_Add");
                {
                    availableNodes.RemoveAll();
                    foreach (KeyStaticsItem workspace in UserConfig.AvailableOptions[node.Name])
                    {
                        var newnode = doc.CreateElement("item");
                        availableNodes.AppendChild(CreateConfigNode(newnode, workspace));
                    }
                }
            }
        }
        // Always writes the new file name, so once a save happens the older file is no longer
        // read.
        doc.Save(_newUserConfigPath);
    }

    /// <summary>
    /// Replaces the market's selection by reference and saves at once; the available list is
    /// written as it stands and is not recomputed until GetUserAvaibleConfig runs.
    /// </summary>
    public void IndicatorChanged(ICollection<KeyStaticsItem> selectedItems, string marketKey)
    {
        UserConfig.SelectedOptions[marketKey] = selectedItems;
        SaveUserConfig();
    }

    /// <summary>
    /// Writes the same six attributes that ParseItemFromNode reads, so a saved file parses back
    /// into the same fields.
    /// </summary>
    private static XmlNode CreateConfigNode(XmlElement newnode, KeyStaticsItem item)
    {
        newnode.SetAttribute("name", item.Name);
        newnode.SetAttribute("id", item.Id);
        newnode.SetAttribute("color", item.Color);
        newnode.SetAttribute("format", item.Format);
        newnode.SetAttribute("type", item.Type);
        newnode.SetAttribute("index_id", item.IndexId);
        return newnode;
    }
}
