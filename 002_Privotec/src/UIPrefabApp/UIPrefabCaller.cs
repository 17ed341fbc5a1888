/*
 * Connects a host process to the WPF plugin runtime. InitApplication runs core initialization,
 * registers interfaces, installs the ability set and the table color conversion, then starts a WPF
 * warm-up without waiting for it. The SetHost* methods take a UTF-8 string as a pointer plus byte
 * length, keep some of them in static fields, and copy them into the shared context's AppInfo when
 * it is the concrete AppInfo type. SetServerTime seeds the data center clock, and
 * PrivotecUICommand opens the runtime monitor's tool window on the UI dispatcher.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Data;
using Privotec.Sdk;
using ModuleRuntime;
using PrefabComponent;
using WpfControl.Service;
using WpfControl.UtilService;
using Privotec.Util;
using Privotec.Context;
using Product.Voyager;
using UIPrefab.BrushWrapper;

namespace UIPrefabApp
{
    public class PrivotecUICommand
    {
        /// <summary>
        /// The two nested dispatcher posts mean the window opens only after work queued ahead of
        /// the inner post has run; the call returns at once without waiting.
        /// </summary>
        public void Excute(bool silent = true)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    RuntimeMonitor.Current.OpenUIToolWindow();
                }));
            }));
        }
    }

    public class AppMain
    {
        /// <summary>
        /// These hold the last values given to SetHostTheme, SetHostUserDir, SetHostAppDir and
        /// SetHostLogDir, and they stay empty strings until those setters run.
        /// </summary>
        public static string g_app_theme = "";
        public static string g_host_user_dir = "";
        public static string g_host_app_dir = "";
        public static string g_host_log_dir = "";

        private static long g_server_time = 0;

        /// <summary>
        /// All three accessors return the same PrivotecContextImpl singleton, seen through
        /// different interfaces.
        /// </summary>
        public static IPrivotecContext PrivotecContext => Singleton<PrivotecContextImpl>.GetInstance();

        public static IServicesHolder Services => Singleton<PrivotecContextImpl>.GetInstance();

        public static IUtilServicesHolder UtilServices => Singleton<PrivotecContextImpl>.GetInstance();

        /// <summary>
        /// Returns false as soon as AppInit.Initialize fails, with none of the later steps done;
        /// otherwise it returns true before the warm-up task finishes.
        /// </summary>
        public static bool InitApplication()
        {
            if (!AppInit.Initialize())
            {
                return false;
            }
            Singleton<PrivotecInterfaceHelper>.GetInstance().RegisterInterfaces();
            PrefabLibraryClass.Initialize(PrivotecContext);
            // Replaces any earlier ability set with a new ApplicationAbility whose only preset
            // member is the compressor.
            Privotec.Core.Interfaces.AppAbilityControler.ApplicationAbility = new ApplicationAbility();
            

            // The IsInitialized check keeps a repeated InitApplication from calling InitConvert a
            // second time on the shared table service.
            if (!Privotec.Table.TableServiceProvider.Instance.IsInitialized)
            {
                Privotec.Table.TableServiceProvider.Instance.InitConvert(new ColorKeyServiceWrapper());
            }
            
            // The returned task is not awaited, so warm-up runs on the thread pool alongside
            // whatever the caller does next.
            InitializeAsync();
            return true;
        }

        public static void SetHostAppId(IntPtr data, int length)
        {
            // PtrToStringUTF8 decodes exactly length bytes at data, and if AppInfo is null or of
            // another type the value is dropped.
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context)
            {
                context.AppId = Marshal.PtrToStringUTF8(data, length);
            }
        }

        public static void SetHostAppVersion(IntPtr data, int length)
        {
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context)
            {
                context.Version = Marshal.PtrToStringUTF8(data, length);
            }
        }

        public static void SetHostAppCookie(IntPtr data, int length)
        {
            // Unlike the other setters, this one has no null check on PrivotecContext itself.
            if (PrivotecContext.DataAccessor != null)
            {
                PrivotecContext.DataAccessor.ContextProvider.Cookie = Marshal.PtrToStringUTF8(data, length);
            }
        }

        public static void SetHostTheme(IntPtr data, int length)
        {
            // The theme is kept in the static field even when no AppInfo takes it, and
            // AppInit.InitTheme runs in every case.
            g_app_theme = Marshal.PtrToStringUTF8(data, length);
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context)
            {
                context.AppTheme = Marshal.PtrToStringUTF8(data, length);
            }
            AppInit.InitTheme();
        }

        public static void SetHostAppDir(IntPtr data, int length)
        {
            // As with the theme, the static field keeps the directory even when the context copy
            // is skipped; the log and user directory setters work the same way.
            g_host_app_dir = Marshal.PtrToStringUTF8(data, length);
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context)
            {
                context.AppDirectory  = Marshal.PtrToStringUTF8(data, length);
            }
        }

        public static void SetHostLogDir(IntPtr data, int length)
        {
            g_host_log_dir = Marshal.PtrToStringUTF8(data, length);
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context)
            {
                context.LogDirectory  = Marshal.PtrToStringUTF8(data, length);
            }
        }

        public static void SetHostUserDir(IntPtr data, int length)
        {
            g_host_user_dir = Marshal.PtrToStringUTF8(data, length);
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context)
            {
                context.UserDirectory  = Marshal.PtrToStringUTF8(data, length);
            }
        }

        public static void SetHostAppDpi(int nDpi)
        {
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context)
            {
                context.AppDPI = nDpi;
            }
        }
        /// <summary>
        /// Falls back to 96, the standard Windows logical DPI, when AppInfo is missing, is of
        /// another type, or holds zero or a negative DPI.
        /// </summary>
        public static int GetHostAppDpi()
        {
            if (PrivotecContext?.AppInfo is Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo context && context.AppDPI > 0)
            {
                return context.AppDPI;
            }
            return 96;
        }

        /// <summary>
        /// serverTime counts seconds from the Unix epoch in UTC, so a value of 90 lands 90 seconds
        /// after the epoch start before ToLocalTime shifts it to the machine's time zone for
        /// ServerInitTime.
        /// </summary>
        public static void SetServerTime(long serverTime)
        {
            g_server_time = serverTime;
            DateTime originalTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            // The client-server offset goes back to zero whenever a new server time arrives.
            Privotec.Core.DataCenter.Current.ClientServerTimeSpan = TimeSpan.Zero;
            Privotec.Core.DataCenter.Current.ServerInitTime = originalTime.AddSeconds(serverTime).ToLocalTime();
        }

        public static Task InitializeAsync()
        {
            // Task.Run puts the warm-up on a thread-pool thread, which is MTA, so WarmupWpfEngine
            // takes its STA branch from here.
            return Task.Run(() =>
            {
                WarmupWpfEngine(); // 最重要的WPF引擎预热
            });
        }
        
        /// <summary>
        /// WPF引擎预热（单线程安全）
        /// </summary>
        private static void WarmupWpfEngine()
        {
            // WPF objects must be created on an STA thread, so a dedicated STA thread is started
            // when needed and the calling thread blocks on the event until it finishes; exceptions
            // from either path are swallowed so warm-up cannot fail the caller.
            try
            {
                
                // 检查当前线程是否是STA线程
                if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
                {
                    // 创建STA线程来执行WPF预热
                    var waitHandle = new ManualResetEvent(false);
                    
                    // The finally makes sure Set runs even if the internal warm-up throws, since
                    // without it WaitOne would block the pool thread forever.
                    var warmupThread = new Thread(() =>
                    {
                        try
                        {
                            WarmupWpfEngineInternal();
                        }
                        finally
                        {
                            waitHandle.Set(); // 通知等待线程完成
                        }
                    });
                    warmupThread.SetApartmentState(ApartmentState.STA);
                    warmupThread.Start();
                    
                    // 等待STA线程完成
                    waitHandle.WaitOne();
                }
                else
                {
                    // 当前已经是STA线程，直接执行
                    WarmupWpfEngineInternal();
                }
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// WPF引擎预热内部实现（必须在STA线程调用）
        /// </summary>
        private static void WarmupWpfEngineInternal()
        {
            // Builds a throwaway window with common controls, a binding and a resource, then shows
            // and hides it to force layout, and ignores any failure; every object stays local to
            // this method.
            try
            {
                

                
                // 在STA线程的Dispatcher中预热
                
                // 1. 创建一个隐藏的预热窗口
                var hiddenWindow = new Window
                {
                    WindowStyle = WindowStyle.None,
                    ShowInTaskbar = false,
                    Width = 0,
                    Height = 0,
                    AllowsTransparency = false,
                    Opacity = 0,
                    Background = Brushes.White
                };
                
                // 2. 预先创建一些复杂的UI元素
                var testGrid = new Grid();
                var testStackPanel = new StackPanel();
                testStackPanel.Children.Add(new Button { Content = "Test" });
                testStackPanel.Children.Add(new TextBox { Text = "Test" });
                testStackPanel.Children.Add(new CheckBox { IsChecked = true });
                testStackPanel.Children.Add(new ComboBox { ItemsSource = new[] { "Item1", "Item2" } });
                testStackPanel.Children.Add(new ListBox { ItemsSource = new[] { "Item1", "Item2" } });
                testStackPanel.Children.Add(new Image());
                testStackPanel.Children.Add(new ScrollViewer { Content = new TextBlock { Text = "Test" } });
                
                // 3. 预热数据绑定
                var testTextBox = new TextBox { Text = "Binding Test" };
                var testTextBlock = new TextBlock();
                // Because Source is set explicitly, the "Text" path is resolved on testTextBox
                // rather than through a DataContext.
                testTextBlock.SetBinding(TextBlock.TextProperty, new Binding("Text") { Source = testTextBox });
                testStackPanel.Children.Add(testTextBlock);
                
                // 4. 预热资源查找
                hiddenWindow.Resources = new ResourceDictionary();
                hiddenWindow.Resources.Add("TestBrush", Brushes.Blue);
                
                // 5. 构建完整的UI树
                testGrid.Children.Add(testStackPanel);
                hiddenWindow.Content = testGrid;
                
                // 6. 强制预热布局和渲染引擎
                hiddenWindow.Show();
                // Zero width, height and opacity keep the Show from being seen, and UpdateLayout
                // forces measure and arrange of the whole tree before the Hide.
                hiddenWindow.UpdateLayout();
                hiddenWindow.Hide();
                
                // 7. 预热窗口的渲染管道
                var renderTimer = new System.Windows.Threading.DispatcherTimer();
                renderTimer.Interval = TimeSpan.FromMilliseconds(16.67); // 60fps
                // The handler stops the timer first, so the hide runs at most once per warm-up.
                renderTimer.Tick += (sender, e) =>
                {
                    renderTimer.Stop();
                    hiddenWindow.Hide(); // 不关闭，只隐藏
                };
                renderTimer.Start();
                
                // 8. 预热消息循环
                System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeAsync(() =>
                {
                }, System.Windows.Threading.DispatcherPriority.Background);
                
            }
            catch (Exception)
            {
                // 忽略错误，不阻塞主流程
            }
        }
    }
}
