/*
 * Adapts the application's Cbas interface to the SDK object Privotec.Sdk.PrivotecCbas.Current.
 * Each public call copies or translates its input types and enums into the SDK's own types, then
 * forwards them; id and action_name pass through unchanged. IsSendRightNow reads and writes a
 * static flag on the SDK type directly. The private translators work case by case, and any value
 * they do not list falls back to a fixed default.
 */
using System;
using System.Collections.Generic;

namespace Privotec.Context
{
    class PrivotecCbas : Util.Singleton<PrivotecCbas>, IPrivotecCbas, IPrivotecInterface
    {
        public void SendActionNew(int id, CbasKeyInput keyInput, CbasMouseInput mouseInput, params string[] action_name)
        {
            // The SDK declares its own key-input type, so the four fields are copied one by one.
            Privotec.Sdk.CbasKeyInput key = new Privotec.Sdk.CbasKeyInput
            {
                Ctrl_press = keyInput.Ctrl_press,
                Shift_press = keyInput.Shift_press,
                Alt_press = keyInput.Alt_press,
                Key_value = keyInput.Key_value
            };
            // Each mouse field goes through TranslateUserInput, so an unlisted value becomes click
            // here as well.
            Privotec.Sdk.CbasMouseInput mouse = new Privotec.Sdk.CbasMouseInput
            {
                Left_value = TranslateUserInput(mouseInput.Left_value),
                Roll_value = TranslateUserInput(mouseInput.Roll_value),
                Right_value = TranslateUserInput(mouseInput.Right_value)
            };
            Privotec.Sdk.PrivotecCbas.Current.SendActionNew(id, key, mouse, action_name);
        }

        public void SendAction(int id, string page, CbasInputDevice op_type, CbasUserInput input_type, CbasBurying burying_type, params string[] action_name)
        {
            var Page = "";
            // All three enums are converted before forwarding, because the SDK call takes only its
            // own enum types.
            var Op_type = TranslateCbasInputDevice(op_type);
            var Input_type = TranslateUserInput(input_type);
            var Burying_type = TranslateCbasBurying(burying_type);
            Privotec.Sdk.PrivotecCbas.Current.SendInnerActionAnywhere(id, Page, Op_type, Input_type, Burying_type, action_name);
        }

        public void SendShow(int id, params string[] action_name)
        {
            // No translation is needed, since only the id and the action names are passed on.
            Privotec.Sdk.PrivotecCbas.Current.SendShow(id, action_name);
        }

        public void RegisterGlobalStatus(Func<IEnumerator<string>> func, List<string> statusNameList)
        {
        }

        /// <summary>
        /// This is a static member of the SDK type, not of Current, so the value does not depend on
        /// which instance Current returns.
        /// </summary>
        public bool IsSendRightNow { get => Privotec.Sdk.PrivotecCbas.IsSendRightNow; set => Privotec.Sdk.PrivotecCbas.IsSendRightNow = value; }

        #region private function

        /// <summary>
        /// Maps values by case label. Any value with no case, such as an int cast to the enum
        /// outside its members, falls to default and becomes click.
        /// </summary>
        private Privotec.Sdk.CbasUserInput TranslateUserInput(CbasUserInput mouseInput)
        {
            switch (mouseInput)
            {
                case CbasUserInput.click:
                    return Privotec.Sdk.CbasUserInput.click;
                case CbasUserInput.d_click:
                    return Privotec.Sdk.CbasUserInput.d_click;
                case CbasUserInput.c_roll:
                    return Privotec.Sdk.CbasUserInput.c_roll;
                case CbasUserInput.down_roll:
                    return Privotec.Sdk.CbasUserInput.down_roll;
                case CbasUserInput.roll_right:
                    return Privotec.Sdk.CbasUserInput.roll_right;
                case CbasUserInput.extra:
                    return Privotec.Sdk.CbasUserInput.extra;
                case CbasUserInput.hover:
                    return Privotec.Sdk.CbasUserInput.hover;
                case CbasUserInput.none:
                    return Privotec.Sdk.CbasUserInput.none;
                case CbasUserInput.up_roll:
                    return Privotec.Sdk.CbasUserInput.up_roll;
                case CbasUserInput.up_down:
                    return Privotec.Sdk.CbasUserInput.down_roll;
                default:
                    return Privotec.Sdk.CbasUserInput.click;
            }
        }
        /// <summary>
        /// Unlike the other two translators, an unlisted device falls back to none rather than to a
        /// real device.
        /// </summary>
        private Privotec.Sdk.CbasInputDevice TranslateCbasInputDevice(CbasInputDevice inputDevice)
        {
            switch (inputDevice)
            {
                case CbasInputDevice.mouse:
                    return Privotec.Sdk.CbasInputDevice.mouse;
                case CbasInputDevice.keyborad:
                    return Privotec.Sdk.CbasInputDevice.keyborad;
                case CbasInputDevice.touch_pad:
                    return Privotec.Sdk.CbasInputDevice.touch_pad;
                default:
                    return Privotec.Sdk.CbasInputDevice.none;
            }
        }
        /// <summary>
        /// An unlisted value becomes action, the same result as the explicit action case.
        /// </summary>
        private Privotec.Sdk.CbasBurying TranslateCbasBurying(CbasBurying buring)
        {
            switch (buring)
            {
                case CbasBurying.action:
                    return Privotec.Sdk.CbasBurying.action;
                case CbasBurying.status:
                    return Privotec.Sdk.CbasBurying.status;
                case CbasBurying.show:
                    return Privotec.Sdk.CbasBurying.show;
                default:
                    return Privotec.Sdk.CbasBurying.action;
            }
        }
        #endregion

    }
}
