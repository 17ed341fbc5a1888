/*
 * Turns user-behaviour events into calls to the "postcbas" service. Every public send method
 * funnels into one of three private builders, which join the non-empty action names with
 * underscores and invoke UtilServices.UtilService with a three-entry dictionary. The SendAction
 * path can hand that work to the thread pool, while the key/mouse-based and statistic paths run on
 * the caller's thread. Shared static input objects let callers describe keyboard and mouse input
 * without allocating. Callers share the static Current instance, and the class keeps no instance
 * fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using static UIPrefabApp.AppMain;

namespace Privotec.Sdk
{
    /// <summary>
    /// The static input constants below are single shared objects with settable properties, so
    /// changing one (for example NoneMouse.Left_value) changes it for every later caller that
    /// passes it.
    /// </summary>
    public class PrivotecCbas
    {
        #region 实体类定义

        /// <summary>
        /// 立即发送本次行为日志
        /// </summary>
        public static bool IsSendRightNow { get; set; } = false;

        /// <summary>
        /// 键盘操作常量-无
        /// </summary>
        public static CbasKeyInput NoneKey { get; } = new CbasKeyInput()
        {
            Ctrl_press = false,
            Shift_press = false,
            Alt_press = false,
            Key_value = Key.None
        };

        /// <summary>
        /// 鼠标操作常量-无
        /// </summary>
        public static CbasMouseInput NoneMouse { get; } = new CbasMouseInput()
        {
            Left_value = CbasUserInput.none,
            Roll_value = CbasUserInput.none,
            Right_value = CbasUserInput.none
        };

        /// <summary>
        /// 鼠标操作常量-左键点击
        /// </summary>
        public static CbasMouseInput LeftButtonDown { get; } = new CbasMouseInput()
        {
            Left_value = CbasUserInput.click,
            Roll_value = CbasUserInput.none,
            Right_value = CbasUserInput.none
        };

        /// <summary>
        /// 鼠标操作常量-左键双击
        /// </summary>
        public static CbasMouseInput LeftButtonDoubleClick { get; } = new CbasMouseInput()
        {
            Left_value = CbasUserInput.d_click,
            Roll_value = CbasUserInput.none,
            Right_value = CbasUserInput.none
        };

        /// <summary>
        /// 鼠标操作常量-左键拖拽
        /// </summary>
        public static CbasMouseInput LeftButtonDrag { get; } = new CbasMouseInput()
        {
            Left_value = CbasUserInput.c_roll,
            Roll_value = CbasUserInput.none,
            Right_value = CbasUserInput.none
        };

        /// <summary>
        /// 鼠标操作常量-移入
        /// </summary>
        public static CbasMouseInput MouseHover { get; } = new CbasMouseInput()
        {
            Left_value = CbasUserInput.hover,
            Roll_value = CbasUserInput.none,
            Right_value = CbasUserInput.none
        };
        #endregion

        /// <summary>
        /// 获取当前实例
        /// </summary>
        public static readonly PrivotecCbas Current = new PrivotecCbas();

        /// <summary>
        /// 发送界面信息
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="page">界面所属的模块名</param>
        /// <param name="op_type">操作类型</param>
        /// <param name="input_type">用户输入</param>
        /// <param name="burying_type">埋点类型</param>
        /// <param name="action_name">行为动作</param>
        public void SendInnerActionAnywhere(int id, string page, CbasInputDevice op_type, CbasUserInput input_type, CbasBurying burying_type, params string[] action_name)
        {
            // Passes is_async, is_lazy and is_rightnow all false, so the log is built and posted
            // synchronously on the calling thread with no extra key/value pairs.
            SendAction(id, page, true, false, op_type, input_type, burying_type, null, false, false, false, action_name);
        }



        /// <summary>
        /// 发送行为日志
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="page">模块名</param>
        /// <param name="op_type">操作类型（TouchScreen, Mouse, KeyBoard）</param>
        /// <param name="input_type">用户输入（leftButtonDown, leftButtonDoubleClick, mosueWheel, mouseOnce, keyBoardCtrl...）</param>
        /// <param name="burying_type">埋点类型（show, action）</param>
        /// <param name="action_name">行为动作</param>
        public void SendActionLazy(int id, string page, CbasInputDevice op_type, CbasUserInput input_type, CbasBurying burying_type,
            params string[] action_name)
        {
            // Same as SendInnerActionAnywhere except that is_lazy is true; the call still runs
            // synchronously.
            SendAction(id, page, true, false, op_type, input_type, burying_type, null, false, true, false, action_name);
        }

        /// <summary>
        /// 发送行为日志（立即发送）
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="page">模块名</param>
        /// <param name="op_type">操作类型（TouchScreen, Mouse, KeyBoard）</param>
        /// <param name="input_type">用户输入（leftButtonDown, leftButtonDoubleClick, mosueWheel, mouseOnce, keyBoardCtrl...）</param>
        /// <param name="burying_type">埋点类型（show, action）</param>
        /// <param name="action_name">行为动作</param>
        public void SendActionRightNow(int id, string page, CbasInputDevice op_type, CbasUserInput input_type, CbasBurying burying_type,
            params string[] action_name)
        {
            // Sets both is_lazy and is_rightnow; like the other wrappers it does not request the
            // asynchronous path.
            SendAction(id, page, true, false, op_type, input_type, burying_type, null, false, true, true, action_name);
        }

        /// <summary>
        /// 发送行为日志
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="page">模块名</param>
        /// <param name="op_type">操作类型（TouchScreen, Mouse, KeyBoard）</param>
        /// <param name="input_type">用户输入（leftButtonDown, leftButtonDoubleClick, mosueWheel, mouseOnce, keyBoardCtrl...）</param>
        /// <param name="burying_type">埋点类型（show, action）</param>
        /// <param name="action_name">行为动作</param>
        /// <param name="is_async">是否异步暂存到队列</param>
        /// <param name="is_lazy">是否是可以忽略的发送</param>
        /// <param name="is_rightnow">立即发送把事件行为日志推入发送队列</param>
        public void SendAction(int id, string page, bool need_cache_page, bool isPath, CbasInputDevice op_type, CbasUserInput input_type, CbasBurying burying_type, Dictionary<string, string> keyvaluepair, bool is_async, bool is_lazy, bool is_rightnow,
            string[] action_name)
        {
            // When is_async is true the work is queued with Task.Run and this method returns at
            // once. The returned Task is discarded, so an exception thrown while building or
            // posting the log stays on that task and never reaches the caller.
            if (is_async)
            {
                Task.Run(() =>
                {
                    // The lambda captures the action_name array by reference, so a caller that
                    // changes the array before the task runs can change what is posted.
                    StartTask(id, page, need_cache_page, isPath, op_type, input_type, burying_type, keyvaluepair, is_lazy, action_name, is_rightnow);
                });
            }
            else
            {
                // Synchronous path: the post completes before SendAction returns, on whatever
                // thread called it.
                StartTask(id, page, need_cache_page, isPath, op_type, input_type, burying_type, keyvaluepair, is_lazy, action_name, is_rightnow);
            }
        }

        /// <summary>
        /// 发送行为日志（新）
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="keyInput">键盘操作</param>
        /// <param name="mouseInput">鼠标操作</param>
        /// <param name="action_name">行为动作</param>
        public void SendActionNew(int id, CbasKeyInput keyInput, CbasMouseInput mouseInput, params string[] action_name)
        {
            // Posts with burying type action, no extra pairs, and isPath, is_lazy and is_rightnow
            // all false.
            StartTask(id, false, keyInput, mouseInput, CbasBurying.action, null, false, false, action_name);
        }

        /// <summary>
        /// 发送行为日志（新）
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="keyInput">键盘操作</param>
        /// <param name="mouseInput">鼠标操作</param>
        /// <param name="logmap">扩展日志键值对</param>
        /// <param name="action_name">行为动作</param>
        internal void SendActionWithLogmap(int id, CbasKeyInput keyInput, CbasMouseInput mouseInput, Dictionary<string, string> logmap, params string[] action_name)
        {
            // Same as SendActionNew, but forwards the caller's logmap as the key/value pairs.
            StartTask(id, false, keyInput, mouseInput, CbasBurying.action, logmap, false, false, action_name);
        }

        /// <summary>
        /// 发送机会进入行为日志 注：没有输入操作
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="action_name">行为动作</param>
        public void SendShow(int id, params string[] action_name)
        {
            // Uses the NoneKey and NoneMouse constants and burying type show, so the event entry
            // is taken from NoneMouse.
            StartTask(id, false, NoneKey, NoneMouse, CbasBurying.show, null, false, false, action_name);
        }

        /// <summary>
        /// 发送统计行为日志
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="action_name">行为动作</param>
        public void SendStatWithLogmap(int id, CbasKeyInput keyInput, CbasMouseInput mouseInput, Dictionary<string, string> logmap, params string[] action_name)
        {
            // Goes through StartStatTask, which builds the same business/event/action payload as
            // StartTask.
            StartStatTask(id, keyInput, mouseInput, logmap, action_name);
        }

        /// <summary>
        /// 发送机会进入行为日志 注：没有输入操作
        /// </summary>
        /// <param name="id">数据统计的ID号</param>
        /// <param name="action_name">行为动作</param>
        public void SendStatShow(int id, params string[] action_name)
        {
            // Statistic variant with no input: NoneKey, NoneMouse and no logmap.
            StartStatTask(id, NoneKey, NoneMouse, null, action_name);
        }

        /// <summary>
        /// Builder for the SendAction path. Its event entry always comes from the NoneMouse
        /// reference taken below, so every call through this overload posts the same event value
        /// whatever op_type or input_type says.
        /// </summary>
        private void StartTask(int id, string page, bool need_cache_page, bool isPath, CbasInputDevice op_type, CbasUserInput input_type, CbasBurying burying_type,
                               Dictionary<string, string> keyValuePair, bool is_lazy, string[] action_name, bool is_rightnow = false)
        {
            var mouseinput = NoneMouse;
            StringBuilder action_str = new StringBuilder();
            //过滤空字符串
            // ReSharper disable once ImplicitlyCapturedClosure
            var actionName = new List<string>(action_name.Where(it => !string.IsNullOrEmpty(it)));
            // Example: action_name {"Quote", "", null, "Open"} filters to Quote and Open, builds
            // "Quote_Open_", and the trailing underscore is then removed, giving "Quote_Open".
            actionName.ForEach(it => action_str.Append(it + "_"));
            // This guard means input with no non-empty names leaves action as an empty string
            // instead of calling Remove with a negative index.
            if (action_str.Length > 0)
            {
                action_str.Remove(action_str.Length - 1, 1);
            }
            // business is the raw first element, read before filtering. A null first element
            // becomes "", an empty one stays "", and an array with no elements throws
            // IndexOutOfRangeException here before anything is posted.
            UtilServices.UtilService.Invoke("postcbas", new System.Collections.Generic.Dictionary<string, object>()
            {
                { "business", action_name[0] ?? "" }, { "event", mouseinput.ToString() ?? "" }, { "action", action_str.ToString() }
            });
        }

        /// <summary>
        /// Builder for the key/mouse-based methods. The event entry comes from the mouseInput
        /// argument's ToString, so passing null for mouseInput throws NullReferenceException at the
        /// Invoke call.
        /// </summary>
        private void StartTask(int id, bool isPath, CbasKeyInput keyInput, CbasMouseInput mouseInput, CbasBurying burying_type, Dictionary<string, string> keyValuePair,
                               bool is_lazy, bool is_rightnow, params string[] action_name)
        {
            StringBuilder action_str = new StringBuilder();
            //过滤空字符串
            // ReSharper disable once ImplicitlyCapturedClosure
            var actionName = new List<string>(action_name.Where(it => !string.IsNullOrEmpty(it)));
            // Joins the filtered names in their original order, with one underscore after each;
            // the trailing underscore is trimmed below.
            actionName.ForEach(it => action_str.Append(it + "_"));
            if (action_str.Length > 0)
            {
                action_str.Remove(action_str.Length - 1, 1);
            }
            // The dictionary carries only the business, event and action entries.
            UtilServices.UtilService.Invoke("postcbas", new System.Collections.Generic.Dictionary<string, object>()
            {
                { "business", action_name[0] ?? "" }, { "event", mouseInput.ToString() ?? "" }, { "action", action_str.ToString() }
            });
        }

        /// <summary>
        /// Statistic builder used by SendStatWithLogmap and SendStatShow. It produces the same
        /// three-entry payload as the StartTask overloads.
        /// </summary>
        private void StartStatTask(int id, CbasKeyInput keyInput, CbasMouseInput mouseInput, Dictionary<string, string> keyValuePair,
                                   params string[] action_name)
        {
            StringBuilder action_str = new StringBuilder();
            //过滤空字符串
            // ReSharper disable once ImplicitlyCapturedClosure
            var actionName = new List<string>(action_name.Where(it => !string.IsNullOrEmpty(it)));
            actionName.ForEach(it => action_str.Append(it + "_"));
            if (action_str.Length > 0)
            {
                action_str.Remove(action_str.Length - 1, 1);
            }
            // As in StartTask, an empty action_name array throws here because of action_name[0].
            UtilServices.UtilService.Invoke("postcbas", new System.Collections.Generic.Dictionary<string, object>()
            {
                { "business", action_name[0] ?? "" }, { "event", mouseInput.ToString() ?? "" }, { "action", action_str.ToString() }
            });
        }
    }
}
