/*
 * Provides a container view model that pairs a stock-table title bar with a mini quote table. It
 * exposes the table's current stocks to MCP callers through one action, "get_component_data". The
 * constructor wires the table's linked-security callback so that a change in the table updates the
 * title bar. Start and Stop pass straight through to the table. The data action reads the table's
 * security list and its linked security, then fetches display names for them with blocking
 * realtime quote requests. It returns a JSON object with a success flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privotec.Context.Interface.MCP;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using Newtonsoft.Json.Linq;
using PrefabComponent.Base;
using PrefabComponent.Components.AigcAShareBlockTableMini;
using PrefabComponent.Components.AigcStockTableTitleBar;
using PrefabComponent.Plugin.Interface;

namespace PrefabComponent.Components.AigcStockTableContainer
{
    /// <summary>
    /// AigcStockTableContainer ViewModel
    /// 提供成分股选股表格功能
    /// </summary>
    public class AigcStockTableContainerViewModel : BaseViewModel, IMcpActionProvider
    {
        // MCP Action 常量
        private const string ActionGetComponentData = "get_component_data";
        
        // MCP SupportedActions 数组
        private static readonly string[] SupportedActions = 
        {
            "get_component_data"
        };

        // TitleBar ViewModel
        public AigcStockTableTitleBarViewModel TitleBarViewModel { get; private set; }

        // Table Mini ViewModel
        public AigcAShareBlockTableMiniViewModel TableMiniViewModel { get; private set; }
        
        // 系统级菜单
        protected IFrameMenuCreator SystemMenu { get; set; }

        public AigcStockTableContainerViewModel(IPluginSetting config, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            SystemMenu = frameMenuCreator;
            
            // Both child view models get the same menu creator; only the table also receives the
            // message center.
            this.TitleBarViewModel = new AigcStockTableTitleBarViewModel(frameMenuCreator);
            this.TableMiniViewModel = new AigcAShareBlockTableMiniViewModel(frameMenuCreator, pluginMessageCenter);
            
            // This assignment is the only link between the two children: the table calls back with
            // its new linked security and the title bar redraws from it.
            this.TableMiniViewModel.LinkSecuirtyChanged = this.LinkSecuirtyChanged;
            
            this.PrefabLogger?.Debug("AigcStockTableContainerViewModel initialized");
        }
        
        /// <summary>
        /// Forwards the security unchanged to the title bar, with no null or validity check here.
        /// </summary>
        private void LinkSecuirtyChanged(Security security)
        {
            this.TitleBarViewModel.UpDataTitle(security);
        }
        
        public override void Start()
        {
            // The title bar has no lifecycle of its own, so only the table is started and stopped.
            this.TableMiniViewModel?.Start();
            this.PrefabLogger?.Info("AigcStockTableContainerViewModel started");
        }
        
        public override void Stop()
        {
            this.TableMiniViewModel?.Stop();
            this.PrefabLogger?.Info("AigcStockTableContainerViewModel stopped");
        }
        
        /// <summary>
        /// 获取组件类型
        /// </summary>
        public string ComponentType => "AigcStockTableContainer";
        
        #region IMcpActionProvider 实现
        
        public List<string> GetSupportedActions()
        {
            // Returns a fresh list on each call, so callers that change it do not alter the shared
            // static array.
            return SupportedActions.ToList();
        }
        
        public ActionSchema GetActionSchema(string action)
        {
            // Unknown action names give null rather than an error object, unlike ExecuteMcpAction.
            return action switch
            {
                ActionGetComponentData => new ActionSchema
                {
                    Action = ActionGetComponentData,
                    Description = "获取成分股表格组件当前数据",
                    Parameters = new Dictionary<string, ParameterSchema>(),
                    Required = new List<string>()
                },
                _ => null
            };
        }
        
        public JObject ExecuteMcpAction(string action, JObject parameters)
        {
            // Unsupported actions come back as a failure object that echoes the action name in its
            // message.
            return action switch
            {
                ActionGetComponentData => GetComponentData(),
                _ => new JObject
                {
                    ["success"] = false,
                    ["message"] = "不支持的操作: " + action
                }
            };
        }
        
        /// <summary>
        /// 获取成分股列表数据（包含股票代码和简称）
        /// </summary>
        private JObject GetComponentData()
        {
            try
            {
                // Both values are read once up front, so the whole response reflects a single
                // snapshot even if the table changes during the name requests.
                var linkSecurity = TableMiniViewModel?.QuotationTableVM?.ConfigurationProperties?.LinkSecurity;
                var currentSecurities = TableMiniViewModel?.CurrentSecurities?.ToList() ?? new List<Security>();
                
                // 使用Task.Run在线程池中执行异步操作，避免死锁
                var stockNamesDict = System.Threading.Tasks.Task.Run(async () =>
                {
                    // Holds only securities whose name came back non-empty; missing entries are
                    // handled by the fallbacks further down.
                    var dict = new Dictionary<Security, string>();
                    
                    // 获取当前表格的所有股票简称
                    if (currentSecurities.Any())
                    {
                        // The table's securities are fetched together in one request, asking only
                        // for the security name field.
                        var parameters = DataAccessor.ParameterFactory.Realtime.Create(currentSecurities, new List<QuoteField>
                        {
                            QuoteFields.security_name  // 股票简称
                        });
                        
                        var response = await DataAccessor.RequestRealtimeDataAsync(parameters);
                        
                        foreach (var security in currentSecurities)
                        {
                            var name = response.GetStringValue(security, QuoteFields.security_name);
                            if (!string.IsNullOrEmpty(name))
                            {
                                // If the linked security is also in the table, the linked lookup
                                // below overwrites this entry with its own result.
                                dict[security] = name;
                            }
                        }
                    }
                    
                    // 获取联动股票简称（如果不为空）
                    if (!Security.IsNullOrBad(linkSecurity))
                    {
                        // The linked security gets a separate request because it need not be one
                        // of the table rows.
                        var parameters = DataAccessor.ParameterFactory.Realtime.Create(new[] { linkSecurity }, new List<QuoteField>
                        {
                            QuoteFields.security_name  // 股票简称
                        });
                        
                        var response = await DataAccessor.RequestRealtimeDataAsync(parameters);
                        
                        var name = response.GetStringValue(linkSecurity, QuoteFields.security_name);
                        if (!string.IsNullOrEmpty(name))
                        {
                            dict[linkSecurity] = name;
                        }
                    }
                    
                    return dict;
                }).GetAwaiter().GetResult();
                
                var stockList = new List<JObject>();
                foreach (var security in currentSecurities)
                {
                    // When no name was stored, name stays null and the code is used in its place,
                    // so each row always has a non-empty name whenever its code is non-empty.
                    stockNamesDict.TryGetValue(security, out var name);
                    stockList.Add(new JObject
                    {
                        ["code"] = security.Code?.ToString() ?? "",
                        ["name"] = string.IsNullOrEmpty(name) ? security.Code?.ToString() ?? "" : name,
                        ["market"] = security.Market?.ToString() ?? ""
                    });
                }
                
                // Without a linked stock the linked entry is empty, and the stock list still goes out.
                string linkStockName = null;
                // This check is needed because Dictionary.TryGetValue throws on a null key. A
                // non-null but bad security was never queried, so it normally finds no entry and
                // its name stays empty.
                if (linkSecurity != null)
                {
                    stockNamesDict.TryGetValue(linkSecurity, out linkStockName);
                }
                var linkStockJObject = new JObject
                {
                    ["code"] = linkSecurity?.Code?.ToString() ?? "",
                    ["name"] = string.IsNullOrEmpty(linkStockName) ? "" : linkStockName,
                    ["market"] = linkSecurity?.Market?.ToString() ?? ""
                };
                
                // Each stock in "stocks" has the same three string fields as "linkedSecurity", and
                // any of them can be empty.
                return new JObject
                {
                    ["success"] = true,
                    ["componentName"] = ComponentType,
                    ["linkedSecurity"] = linkStockJObject,
                    ["stocks"] = new JArray(stockList.ToArray())
                };
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace, and the caller gets a fixed
                // error code together with that message.
                PrefabLogger?.Error($"[AigcStockTableContainerViewModel] GetComponentData 异常: {ex.Message}");
                return new JObject
                {
                    ["success"] = false,
                    ["errorCode"] = "GET_DATA_FAILED",
                    ["message"] = "获取数据异常: " + ex.Message
                };
            }
        }
        
        #endregion
    }
}
