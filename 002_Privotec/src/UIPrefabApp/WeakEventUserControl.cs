/*
 * Gives widgets a Border base that reacts to theme language and font changes through the
 * IWeakEventListener pattern. The constructor subscribes to ThemeEventManager for
 * Theme.ColorSchemes. ReceiveWeakEvent restarts the data feed of a visible PrefabBaseWidget and
 * then passes the event to the language or font interface the subclass implements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Privotec.UI;

namespace UIPrefabApp
{
    public class WeakEventUserControl : Border, IWeakEventListener
    {
        public WeakEventUserControl() : base()
        {
            // This is a dynamic resource reference, so the focus visual follows later changes to
            // the "FocusVisual" resource.
            this.SetResourceReference(Border.FocusVisualStyleProperty, "FocusVisual");
            ThemeEventManager.AddListener(Theme.ColorSchemes, this);
        }

        public void SetBackgroundKey(string background_key)
        {
            // A dynamic reference, so the background follows the key's value when theme resources
            // change.
            SetResourceReference(Border.BackgroundProperty, background_key);
        }

        /// <summary>
        /// Returns true whenever no exception escapes, including for other manager types and event
        /// args it ignores; a hidden widget skips the data restart but still gets the interface
        /// callback.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            try
            {
                if (managerType == typeof(ThemeEventManager))
                {
                    if (e is ThemeLanguageEventArgs)
                    {
                        var lang_id = (e as ThemeLanguageEventArgs).Lang_Id;                        
                        if (this is PrefabBaseWidget)
                        {
                            var local_obj = this as PrefabBaseWidget;
                            if(local_obj.IsVisible)
                                (this as PrefabBaseWidget).RestartDataFeed();
                        }
                        if (this is IWeekEventLanguage)
                        {
                            (this as IWeekEventLanguage).LanguageChangedEvent(managerType, sender, e);
                        }
                    }
                    else if (e is ThemeFontEventArgs)
                    {
                        if (this is PrefabBaseWidget)
                        {
                            var local_obj = this as PrefabBaseWidget;
                            if (local_obj.IsVisible)
                                (this as PrefabBaseWidget).RestartDataFeed();
                        }
                        if (this is IWeekEventFont)
                        {
                            (this as IWeekEventFont).FontSizeChangedEvent(managerType, e);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
