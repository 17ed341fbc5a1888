/*
 * Backs a stock detail panel: it holds the selected security and block info, and when a new valid
 * security arrives it refreshes the name, highlights, main business and association analysis texts
 * that the view binds to. A selection comes either from a plugin message, which carries both Info
 * and Security, or from TableSelectionChanged, which sets only Security. The refresh reads the
 * current security and Info from shared fields. It gets the name from realtime quotes and the
 * business texts from InterpretApiService, and for non-industry blocks it gets an analysis text
 * from a specific-data query. SimpleCommand wraps the main business toggle as an always-enabled
 * command.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Model;
using Privotec.DataModel.Business;
using PrefabComponent.Base;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.Business.HotTheme.Service;
using PrefabComponent.Plugin.Interface;
using static PrefabComponent.Util.PrivotecContextHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace PrefabComponent.Business.HotTheme.ViewModel
{
	public partial class StockDetailViewModel : BaseViewModel
	{
		[ObservableProperty]
		public string stockName = "--";
		[ObservableProperty]
		private string highlightsText = "--";
		[ObservableProperty]
		private string mainBusinessDisplayText;
		/// <summary>
		/// Flipped by ToggleMainBusinessCommand, and chooses which of two label texts
		/// MainBusinessExpandText shows.
		/// </summary>
		private bool _isMainBusinessExpanded;
		private string _mainProduct;
		[ObservableProperty]
		private string mainBusinessExpandText = "展开";
		[ObservableProperty]
		private Visibility mainBusinessExpandVisibility = Visibility.Collapsed;
		[ObservableProperty]
		private Visibility relatedVisibility = Visibility.Collapsed;
		[ObservableProperty]
		private string associationAnalysisDisplayText = "--";
		[ObservableProperty]
		private bool isAssociationAnalysisExpanded = false;
		/// <summary>
		/// Cleared on each refresh and filled only by the specific-data lookup; an empty value
		/// means the analysis area stays collapsed.
		/// </summary>
		private string _associationAnalysis = "--";
		private Security _security = Security.FromString("USZA300033");
		/// <summary>
		/// Passed along with the specific-data query in UpdateStockAnalysisDataAsync.
		/// </summary>
		private readonly Dictionary<string, string> _sourceIdDic = new Dictionary<string, string>()
			{
				{
					"Source-Id",
					"pc-tyb-hot-topic"
				}
			};
		/// <summary>
		/// Fields requested in the realtime quote call; only security_name is read from the reply.
		/// </summary>
		private readonly List<QuoteField> _fields = new List<QuoteField>
			{
				QuoteFields.rise_percentage,
				QuoteFields.security_name
			};
		public ICommand ToggleMainBusinessCommand { get; }
		public StockBlockTypeInfo Info { get; set; }

		public Security Security
		{
			get
			{
				return _security;
			}
			set
			{
				// Null, bad or unchanged values are ignored, so selecting the same stock again
				// does not fetch again; any other value starts a refresh that is not awaited.
				if (Security.IsNullOrBad(value))
				{
					return;
				}
				if (value == _security)
				{
					return;
				}
				_security = value;
				UpdateStockAnalysisDataAsync();
			}
		}
		public StockDetailViewModel(IPluginSetting config, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
		{
			ToggleMainBusinessCommand = new SimpleCommand(() =>
			{
				_isMainBusinessExpanded = !_isMainBusinessExpanded;
				MainBusinessDisplayText = _mainProduct;
				MainBusinessExpandText = _isMainBusinessExpanded ? "收起" : "展开";
			});
			// Without a message center, the stock changes only through TableSelectionChanged.
			if (pluginMessageCenter != null)
			{
				pluginMessageCenter.MessageReceived += OnMessageReceived;
			}
		}

		/// <summary>
		/// The stock selected in AllBlockMT's table of the same group: Info first, then Security.
		/// </summary>
		private void OnMessageReceived(IPluginMessage message)
		{
			if (message is HotThemeBlockStockViewModel.StockDetailMessage detail)
			{
				// Info must be set first, because the refresh started by the Security setter does
				// nothing while Info is null and reads Info's attribute fields.
				Info = detail.Info;
				Security = detail.Security;
			}
		}
		public void TableSelectionChanged(Security security)
		{
			Security = security;
		}
		public string SecurityCode
		{
			get
			{
				if (Security.IsNullOrBad(_security))
				{
					return string.Empty;
				}
				// Builds the key used to match rows of the specific-data reply: the market id, a
				// colon, then the code.
				return $"{Security.Market.OldIdOrNewMarket}:{Security.Code}";
			}
		}
		private async Task UpdateStockAnalysisDataAsync()
		{
			IRealtimeQuoteParameters request;
			// Without a valid security and Info nothing is fetched, and all displayed texts keep
			// their previous values.
			if (!Security.IsNullOrBad(_security) && Info != null)
			{
				request = PrivotecContext.DataAccessor.ParameterFactory.Realtime.Create(new List<Security>() { _security }, _fields);
				string securityName = (await PrivotecContext.DataAccessor.RequestRealtimeDataAsync(request)).GetStringValue(_security, QuoteFields.security_name);
				StockName = (string.IsNullOrEmpty(securityName) ? "--" : securityName);
				InterpretResponse result = await InterpretApiService.QueryInterpretAsync(_security);
				HighlightsText = result?.Result?.Data?.Corp?.OptimalBusiness ?? "--";
				_mainProduct = result?.Result?.Data?.Corp?.Business;
				// The expand button is hidden again on every refresh.
				MainBusinessExpandVisibility = Visibility.Collapsed;
				if (string.IsNullOrEmpty(_mainProduct))
				{
					MainBusinessDisplayText = "--";
				}
				else
				{
					MainBusinessDisplayText = _mainProduct;
				}
				_associationAnalysis = "";
				// Industry blocks skip the lookup, so _associationAnalysis stays empty and the
				// analysis area is collapsed.
				if (Info.AttributeKey != "industry")
				{
					SpecificCodeSelectors symbols = DataAccessor.ParameterFactory.Builders.CreateSpecificCodeSelectors().IncludeCodes(new List<Security>() { _security }).Build();
					// Requests one index for Info.IndexId, filtered by the block's single
					// attribute key and value pair.
					SpecificIndexes dataIndex = DataAccessor.ParameterFactory.Builders.CreateSpecificIndexes().Attributes(new Dictionary<string, object>() { { Info.AttributeKey, Info.AttributeValue } }).TimeStamp("0").TimeType("SNAPSHOT").Build(Info.IndexId);
					List<SpecificIndexes> datas = new List<SpecificIndexes>() { dataIndex };
					IQueryFuyaoSpecificParameters query = DataAccessor.ParameterFactory.FuyaoBuilders.CreateSpecificParameters(symbols, datas, null, null, null);
					IResult<IFuyaoSpecificDataResponse> fuyaoData = await DataAccessor.QueryFuyaoSpecificDataAsync(query, "http://dataq.example/fetch-data-server/fetch/v1/specific_data", _sourceIdDic);
					if (fuyaoData.Value != null && fuyaoData.Value.ErrorCode == BussinessResponseCode.Success)
					{
						ResponseSpecificData data = fuyaoData.Value.Data;
						// Takes the first reply row whose code equals SecurityCode; a null payload
						// or no matching row leaves the analysis empty.
						ResponseSpecificMataData dataMata = ((data == null) ? null : data.Data?.Where((it) => string.Equals(SecurityCode, it.Code))?.FirstOrDefault());
						if (dataMata != null && dataMata.Data != null)
						{
							// Only the first entry of the matched row's data is used.
							_associationAnalysis = dataMata.Data.First().Value;
						}
					}
				}
				if (string.IsNullOrEmpty(_associationAnalysis))
				{
					AssociationAnalysisDisplayText = "--";
					RelatedVisibility = Visibility.Collapsed;
				}
				else
				{
					AssociationAnalysisDisplayText = _associationAnalysis;
					RelatedVisibility = Visibility.Visible;
					// Each new analysis text starts collapsed.
					IsAssociationAnalysisExpanded = false;
				}
			}
		}
		public override void Start()
		{
			// Refreshes for the current security; nothing is fetched until Info has been set.
			UpdateStockAnalysisDataAsync();
		}
		public override void Stop()
		{
		}
	}
	/// <summary>
	/// Runs a single action and is always executable.
	/// </summary>
	internal class SimpleCommand : ICommand
	{
		private readonly Action _execute;

		public SimpleCommand(Action execute)
		{
			_execute = execute;
		}

		/// <summary>
		/// CanExecute never changes, so handlers are not stored and the event never fires.
		/// </summary>
		public event EventHandler? CanExecuteChanged
		{
			add
			{
			}
			remove
			{
			}
		}
		public bool CanExecute(object? parameter) => true;
		public void Execute(object? parameter)
		{
			_execute();
		}
	}
}
