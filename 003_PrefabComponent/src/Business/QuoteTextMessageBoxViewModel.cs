/*
 * Fills a text message box's title and content from one security's realtime quote values. Callers
 * set the security, and for the title and the content separately they set a resource key for a
 * format text and the quote fields whose values fill it. Each setter triggers a snapshot request.
 * Snapshot replies and later pushes both go through RefreshData, which turns the field values into
 * strings in list order and passes them, with the resolved format texts, to SetTitle and
 * SetContent. A usable snapshot then opens a subscription for the union of title and content
 * fields, which replaces any earlier one.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.Interface;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using PrefabComponent.Model;
using PrefabComponent.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System;

namespace PrefabComponent.Business
{
    /// <summary>
    /// 行情相关的<see cref="ViewModel.TextMessageBoxViewModel"/>
    /// </summary>
    public class QuoteTextMessageBoxViewModel : TextMessageBoxViewModel
    {
        /// <summary>
        /// When this is false, SubscribeFileds still closes the current subscription but opens no
        /// new one, so only snapshot requests update the text.
        /// </summary>
        public bool EnableSubscribeFileds { get; set; } = true; 

		private IPushWrapper<IRealtimeSubScribeData> _pushWrapper;

		public Security Security;

		public string ContentFormatKey { get; set; }
		public string TitleFormatKey { get; set; }

		public List<Privotec.Core.QuoteField> ContentFormatQuoteFields;
		public List<Privotec.Core.QuoteField> TitleFormatQuoteFields;

		/// <summary>
		/// Scratch holder for the latest title and content strings. It is reused and overwritten on
		/// every refresh.
		/// </summary>
		private QuoteDataProvider _quoteDataProvider = new QuoteDataProvider();
		public QuoteTextMessageBoxViewModel()
		{
			SetTextMessageBoxModel(new TextMessageBoxModel());
		}

		public void SetSecurity(Security security)
		{ 
			Security = security;
			// The request starts on the caller's thread and is not awaited, so the setter returns
			// while the reply is still pending.
			RequestDataAsync();
		}


        /// <summary>
        /// 设置行情标题
        /// </summary>
        /// <param name="titleFormatKey"></param>
        /// <param name="titleFormatQuoteFields"></param>
        public void SetQuoteTitle(string titleFormatKey, List<Privotec.Core.QuoteField> titleFormatQuoteFields)
		{
			TitleFormatKey = titleFormatKey;
			TitleFormatQuoteFields = titleFormatQuoteFields;
			// Every setter sends its own request, so setting the title and then the content sends
			// two requests.
			RequestDataAsync();
		}



        /// <summary>
        /// 设置行情内容
        /// </summary>
        /// <param name="contentFormatKey"></param>
        /// <param name="contentFormatQuoteFields"></param>
        public void SetQuoteContent(string contentFormatKey, List<Privotec.Core.QuoteField> contentFormatQuoteFields)
		{ 
			ContentFormatKey = contentFormatKey;
			ContentFormatQuoteFields = contentFormatQuoteFields;
			RequestDataAsync();
		}



        public override void Start()
		{
			// The snapshot runs on the thread pool while a subscription opens at once. The
			// snapshot subscribes again when its reply arrives.
			Task.Run(async () => await RequestDataAsync());

			SubscribeFileds();

			base.Start();
		}


        /// <summary>
        /// 请求行情数据
        /// </summary>
        /// <returns></returns>
        private async Task RequestDataAsync()
		{
			var fields = GetSubScribeFields(TitleFormatQuoteFields, ContentFormatQuoteFields);
			// Nothing is requested while neither the title nor the content has fields, for example
			// before SetQuoteTitle or SetQuoteContent is called.
			if (fields.Count < 1) return;

			if (fields.Count > 0)
			{
				IRealtimeQuoteParameters param = DataAccessor.ParameterFactory.Realtime.Create(Security, fields);
				IRealtimeReplyData response = await DataAccessor.RequestRealtimeDataAsync(param);
				// The reply is keyed by security. If it has no entry for Security, neither the
				// text nor the subscription changes.
				if (response.Data != null && response.Data.TryGetValue(Security, out IDictionary<Privotec.Core.QuoteField,object> quoteFiledsDic))
				{
					RefreshData(quoteFiledsDic);
					SubscribeFileds();
				}            
			}
		}


		/// <summary>
		/// 免翻译格式化
		/// </summary>
		/// <param name="languageKey"></param>
		/// <returns></returns>
		private string GetMultiLanguage(string languageKey)
		{
			// FindResource throws when the key is missing, and the cast needs the resource to be a
			// string.
			return (string)Application.Current.MainWindow.FindResource(languageKey);
		}


		/// <summary>
		/// 订阅其他的字段
		/// </summary>
		/// <param name="fieldLists"></param>
		/// <returns></returns>
		private HashSet<Privotec.Core.QuoteField> GetSubScribeFields(params List<Privotec.Core.QuoteField>[] fieldLists)
		{
            // Null lists are skipped and the set removes duplicates. For example, a title list [A,
            // B] and a content list [B, C] give {A, B, C}.
            return new HashSet<Privotec.Core.QuoteField>(fieldLists.Where(list => list != null).SelectMany(p => p));
		}

		private void SubscribeFileds()
		{
			// Closes the previous push first, so repeated calls keep only the newest wrapper in
			// _pushWrapper.
			UnSubscribeData();
			if (!EnableSubscribeFileds) return;

			var fields = GetSubScribeFields(TitleFormatQuoteFields, ContentFormatQuoteFields);
			IRealtimeQuoteParameters param = DataAccessor.ParameterFactory.Realtime.Create(Security, fields);
			_pushWrapper = DataAccessor.SubscribeRealtime(param);
			_pushWrapper.ParseDataPushed += new Action<IPushWrapper<IRealtimeSubScribeData>, IRealtimeSubScribeData>(PushJob_ParseDataPushed);
		}

		private void PushJob_ParseDataPushed(IPushWrapper<IRealtimeSubScribeData> wrapper, IRealtimeSubScribeData pushdata)
		{
			// Pushes without data or without this security are ignored. RefreshData is called
			// straight from the push callback, with no dispatch to the UI thread.
			if (pushdata.Data != null && pushdata.Data.TryGetValue(Security, out IDictionary<Privotec.Core.QuoteField, object> quoteFiledsDic))
			{
				RefreshData(quoteFiledsDic);
			}
		}

		private void UnSubscribeData()
		{
			_pushWrapper?.Close();
		}

		private void RefreshData(IDictionary<Privotec.Core.QuoteField, object> quoteFieldsDic)
		{
			GetQuoteDataProvider(quoteFieldsDic);

			RefreshTitleAndContent(_quoteDataProvider.TitleQuoteFields, _quoteDataProvider.ContentQuoteFields);
		}

		private void GetQuoteDataProvider(IDictionary<Privotec.Core.QuoteField, object> quoteFieldsDic)
		{
			// Keeps the configured field order but drops fields that are absent from the reply, so
			// later values shift forward. For example, fields [A, B, C] with only A and C present
			// yield A's and C's values at positions 0 and 1. A null value stays a null string.
			_quoteDataProvider.TitleQuoteFields = (TitleFormatQuoteFields ?? Enumerable.Empty<Privotec.Core.QuoteField>()).Where(key => quoteFieldsDic.ContainsKey(key)).Select(key => quoteFieldsDic[key]?.ToString()).ToList();
			_quoteDataProvider.ContentQuoteFields = (ContentFormatQuoteFields ?? Enumerable.Empty<Privotec.Core.QuoteField>()).Where(key => quoteFieldsDic.ContainsKey(key)).Select(key => quoteFieldsDic[key]?.ToString()).ToList();
		}

		private void RefreshTitleAndContent(List<string> titleQuoteFields, List<string> contentQuoteFields)
		{
			// A null format key leaves that part of the box untouched rather than clearing it.
			string title = this.TitleFormatKey == null ? null : GetMultiLanguage(this.TitleFormatKey);
			string content = this.ContentFormatKey == null ? null : GetMultiLanguage(this.ContentFormatKey);

			if (title != null) SetTitle(title, titleQuoteFields);
			if (content != null) SetContent(content, contentQuoteFields);
		}


		/// <summary>
		/// Only carries the two string lists that are passed to RefreshTitleAndContent.
		/// </summary>
		private class QuoteDataProvider
		{
			internal List<string> TitleQuoteFields;
			internal List<string> ContentQuoteFields;
		}

	}
}
