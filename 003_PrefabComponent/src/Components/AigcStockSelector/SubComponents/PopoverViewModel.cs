/*
 * Backs a popover text editor. Text is an observable property, and three relay commands either
 * raise the confirm or cancel event or clear the text. SetText lets the owner seed the text.
 * Confirm hands subscribers the current text and never passes null, so the owner reads the result
 * from the event rather than from the property. Each handler catches and logs exceptions,
 * including those thrown by event subscribers, so a failure does not propagate out of the command.
 */
using System;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PrefabComponent.Base;

namespace PrefabComponent.Components.AigcStockSelector.SubComponents
{
    public partial class PopoverViewModel : BaseViewModel
    {
        /// <summary>
        /// The toolkit source generator turns this field into the public Text property with change
        /// notification, and the handlers below write through that property.
        /// </summary>
        [ObservableProperty]
        private string _text = string.Empty;

        public ICommand ConfirmCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand ClearCommand { get; }

        public event EventHandler<string> ConfirmedEvent;
        public event EventHandler CancelledEvent;

        public PopoverViewModel()
        {
            ConfirmCommand = new RelayCommand(OnConfirm);
            CancelCommand = new RelayCommand(OnCancel);
            ClearCommand = new RelayCommand(OnClear);

            PrefabLogger?.Debug("PopoverViewModel initialized successfully");
        }

        private void OnConfirm()
        {
            try
            {
                PrefabLogger?.Info($"Confirm command executed with text: {Text ?? string.Empty}");
                // Null is replaced by an empty string, so subscribers never receive null even if
                // Text was assigned null directly.
                ConfirmedEvent?.Invoke(this, Text ?? string.Empty);
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error occurred while executing confirm command. Exception: {ex}");
            }
        }

        private void OnCancel()
        {
            try
            {
                PrefabLogger?.Info("Cancel command executed");
                CancelledEvent?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error occurred while executing cancel command. Exception: {ex}");
            }
        }

        private void OnClear()
        {
            try
            {
                PrefabLogger?.Debug("Clear command executed, clearing text content");
                Text = string.Empty;
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error occurred while executing clear command. Exception: {ex}");
            }
        }

        public void SetText(string text)
        {
            try
            {
                // Null input becomes an empty string, keeping Text non-null for binding and for
                // Confirm.
                Text = text ?? string.Empty;
                PrefabLogger?.Debug($"Text content set to: {Text}");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"Error occurred while setting text content. Exception: {ex}");
            }
        }
    }
}
