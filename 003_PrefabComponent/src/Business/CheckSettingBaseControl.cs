/*
 * Base user control that gives derived check-setting controls the mark and sticky note managers
 * and a list of securities, supplied either directly or through a delegate. When a handler is set,
 * each read of Securities calls it and stores the result in the backing field, so a list assigned
 * through the setter is replaced on the next read; without a handler the last assigned list is
 * returned, an empty list by default.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using PrefabComponent.Util;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace PrefabComponent.Business
{
    public class CheckSettingBaseControl : UserControl
    {
        /// <summary>
        /// Both managers are looked up on every access and are null when PrivotecContext is null.
        /// </summary>
        protected IMarkManager MarkManager => PrivotecContextHelper.PrivotecContext?.GetInterface<IMarkManager>();

        protected IStickyNoteManager StickyNoteManager => PrivotecContextHelper.PrivotecContext?.GetInterface<IStickyNoteManager>();

        /// <summary>
        /// Backing field for GetSecuritiesHandler; it is protected, so derived classes can assign
        /// it directly without going through the virtual property.
        /// </summary>
        protected Func<List<Security>> _getSecuritiesHandler;

        /// <summary>获取要显示的证券列表</summary>
        private List<Security> _scurities = new List<Security>();
        public virtual List<Security> Securities
        {
            get
            {
                // The handler takes priority and is invoked again on every read, so callers always
                // get its current result rather than a cached one.
                if (GetSecuritiesHandler != null)
                {
                    _scurities = GetSecuritiesHandler.Invoke();
                    return _scurities;
                }
                else
                {
                    return _scurities;
                }
            }
            set
            {
                _scurities = value;
            }
        }

        /// <summary>获取要操作的证券列表代理</summary>
        public virtual Func<List<Security>> GetSecuritiesHandler
        {
            get
            {
                return _getSecuritiesHandler;
            }
            set
            {
                _getSecuritiesHandler = value;
            }
        }

        /// <summary>构造函数</summary>
        public CheckSettingBaseControl()
        {
        }
    }
}
