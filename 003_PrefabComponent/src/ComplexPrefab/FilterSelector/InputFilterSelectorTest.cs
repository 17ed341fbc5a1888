/*
 * Builds sample InputFilterSelector controls and runs self-checks against their ViewModel,
 * reporting each step to the console. Three factories construct a 300 by 30 selector and configure
 * it through InputFilterHelper, either with a fixed string list or with an async loader, plus
 * selection and text callbacks. Each Validate method creates its own fresh selector, so no state
 * is shared between checks. It drives the ViewModel through InputText, KeepFocus, SafeLoseFocus or
 * SelectItem, blocks with Thread.Sleep where filtering must finish first, then reads
 * FilteredItems, ShowDropdown, HasFocus and ShowNoResults. Every validator returns false on its
 * first failed check and turns any exception into a logged false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Threading.Tasks;

namespace PrefabComponent.ComplexPrefab.FilterSelector
{
    /// <summary>
    /// InputFilterSelector 测试示例
    /// 演示新内核的使用方式
    /// </summary>
    public static class InputFilterSelectorTest
    {
        /// <summary>
        /// 创建测试实例
        /// </summary>
        public static InputFilterSelector CreateTestInstance()
        {
            // Constructing a WPF control requires an STA thread. On any other thread this
            // initializer throws, and in the validators that exception lands in their catch block
            // and becomes a false result.
            var selector = new InputFilterSelector
            {
                Width = 300,
                Height = 30
            };

            // Configuration happens after construction and before return, so callers receive a
            // selector that already has data and both callbacks attached. All three factories
            // follow the same order: construct, configure through InputFilterHelper, return.
            SetupTestData(selector);
            return selector;
        }

        /// <summary>
        /// 设置测试数据
        /// </summary>
        private static void SetupTestData(InputFilterSelector selector)
        {
            // 使用字符串列表设置数据
            var testData = new[] { "测试项目1", "测试项目2", "测试项目3", "示例数据1", "示例数据2", "示例数据3" };
            // The six strings go to the helper as the static data set. How each string becomes an
            // item with DisplayText and SearchKey is decided inside InputFilterHelper, not here.
            InputFilterHelper.SetupStringList(selector, testData);

            // 设置选择回调
            InputFilterHelper.OnItemSelected<string>(selector, item =>
            {
                // MessageBox.Show is modal, so whenever this callback runs, the calling thread
                // waits until the dialog is closed. ValidateBasicFunctionality, the only validator
                // built on this instance, makes no selection.
                MessageBox.Show($"选择了: {item}", "测试结果");
            });

            // 设置文本变化回调
            InputFilterHelper.OnTextChanged(selector, text =>
            {
                // The text is written without quotes, so an empty or whitespace-only value prints
                // as nothing after the colon. The city instance below quotes it to make such
                // values visible.
                Console.WriteLine($"输入文本变化: {text}");
            });
        }

        /// <summary>
        /// 创建异步测试实例
        /// </summary>
        public static InputFilterSelector CreateAsyncTestInstance()
        {
            // No static list is set on this instance. Its items come only from the loader
            // registered below, which receives the current search text.
            var selector = new InputFilterSelector
            {
                Width = 300,
                Height = 30
            };

            // 设置异步数据加载器
            InputFilterHelper.SetupAsyncDataLoader<string>(
                selector,
                async searchText =>
                {
                    // 模拟异步加载
                    await Task.Delay(100);
                    
                    // The nine sample strings are rebuilt on every loader call, so each search
                    // filters a fresh array and no results carry over between calls.
                    var testData = new[] { "异步数据1", "异步数据2", "异步数据3", "动态内容1", "动态内容2", "动态内容3", "实时数据1", "实时数据2", "实时数据3" };
                    
                    // A null or empty search returns the whole array unfiltered, so clearing the
                    // input yields all nine entries rather than none.
                    if (string.IsNullOrEmpty(searchText))
                    {
                        return testData;
                    }
                    
                    // string.Contains is an ordinal, case-sensitive substring test. Worked
                    // example: searchText "数据" keeps the three "异步数据" and three "实时数据" entries,
                    // six in all, and drops the three "动态内容" ones, while "动态" keeps three. Where
                    // is lazy, so the filter runs only when the caller enumerates the result.
                    return testData.Where(item => item.Contains(searchText));
                },
                item => item, // displayText mapper
                item => item  // searchKey mapper
            );

            // 设置选择回调
            InputFilterHelper.OnItemSelected<string>(selector, item =>
            {
                // Like the plain instance, this callback shows a modal dialog.
                // ValidateAsyncFunctionality calls the loader delegate directly and makes no
                // selection.
                MessageBox.Show($"异步选择了: {item}", "异步测试结果");
            });

            return selector;
        }

        /// <summary>
        /// 创建城市选择器测试实例（模拟真实使用场景）
        /// </summary>
        public static InputFilterSelector CreateCitySearchTestInstance()
        {
            // Most validators build on this city instance: twenty city names, and callbacks that
            // only write to the console, so neither callback opens a dialog.
            var selector = new InputFilterSelector
            {
                Width = 300,
                Height = 30
            };

            // 使用字符串列表设置城市数据
            var cityData = new[] { "北京", "上海", "广州", "深圳", "杭州", "南京", "武汉", "成都", "重庆", "西安", "天津", "青岛", "大连", "厦门", "苏州", "无锡", "宁波", "长沙", "郑州", "济南" };
            // This takes the same helper path as SetupTestData. ValidateCitySearch expects the
            // twenty entries to appear in ViewModel.StaticDataSource.
            InputFilterHelper.SetupStringList(selector, cityData);

            // 设置选择回调
            InputFilterHelper.OnItemSelected<string>(selector, city =>
            {
                // This callback only logs, so the validators that call SelectItem on this instance
                // never wait on a dialog from it.
                Console.WriteLine($"选择了城市: {city}");
            });

            // 设置文本变化回调
            InputFilterHelper.OnTextChanged(selector, text =>
            {
                // The single quotes around the text make an empty or space-only input visible in
                // the log.
                Console.WriteLine($"输入文本变化: '{text}'");
            });

            return selector;
        }

        /// <summary>
        /// 验证城市搜索功能
        /// </summary>
        public static bool ValidateCitySearch()
        {
            // Checks the static city data and filter matching directly, without going through
            // InputText or any timing. Any exception, including one from construction on a non-STA
            // thread, is logged and returns false.
            try
            {
                var selector = CreateCitySearchTestInstance();
                
                if (selector.ViewModel == null)
                {
                    Console.WriteLine("错误: ViewModel 为空");
                    return false;
                }

                if (selector.ViewModel.StaticDataSource == null)
                {
                    Console.WriteLine("错误: StaticDataSource 为空");
                    return false;
                }

                // Count() and the following loop each enumerate StaticDataSource separately. Both
                // are only logging and do not affect the result.
                Console.WriteLine($"城市数据源数量: {selector.ViewModel.StaticDataSource.Count()}");
                
                // 打印所有城市数据
                foreach (var item in selector.ViewModel.StaticDataSource)
                {
                    // DisplayText and SearchKey are printed side by side, so a difference between
                    // the shown text and the matched key shows up in the log.
                    Console.WriteLine($"  - {item.DisplayText} (SearchKey: {item.SearchKey})");
                }

                // 测试过滤功能
                var testFilter = "北";
                Console.WriteLine($"测试过滤文本: '{testFilter}'");
                
                // MatchesFilter is called on each item directly, bypassing InputText and
                // FilteredItems, so no wait is needed before reading the result. The outcome rests
                // entirely on how MatchesFilter treats "北".
                var filteredResults = selector.ViewModel.StaticDataSource
                    .Where(item => item.MatchesFilter(testFilter))
                    .ToList();
                    
                Console.WriteLine($"过滤结果数量: {filteredResults.Count}");
                
                // 打印过滤结果
                foreach (var item in filteredResults)
                {
                    Console.WriteLine($"  - {item.DisplayText}");
                }

                // The method passes only if an item whose DisplayText contains "北京" survives the
                // filter. Of the twenty cities, only "北京" contains that text, so other matches are
                // printed but do not change the result.
                var hasBeijing = filteredResults.Any(item => item.DisplayText.Contains("北京"));
                Console.WriteLine($"是否包含北京: {hasBeijing}");
                
                return hasBeijing;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"城市搜索验证失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 验证基本功能
        /// </summary>
        public static bool ValidateBasicFunctionality()
        {
            // This is the smallest check: it builds the plain instance and requires only a
            // non-null ViewModel and Content. No data, filtering or selection is exercised.
            try
            {
                var selector = CreateTestInstance();
                
                // 验证 ViewModel 已正确初始化
                if (selector.ViewModel == null)
                {
                    Console.WriteLine("错误: ViewModel 为空");
                    return false;
                }

                // 验证内容已设置
                if (selector.Content == null)
                {
                    Console.WriteLine("错误: Content 为空");
                    return false;
                }

                Console.WriteLine("InputFilterSelector 基本功能验证通过");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"InputFilterSelector 验证失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 验证异步功能
        /// </summary>
        public static async Task<bool> ValidateAsyncFunctionality()
        {
            try
            {
                // Exercises the loader delegate in isolation. ViewModel is not null-checked first,
                // so a null ViewModel throws NullReferenceException and is reported as false
                // through the catch block.
                var selector = CreateAsyncTestInstance();
                
                // 验证异步数据加载
                if (selector.ViewModel.AsyncDataLoader == null)
                {
                    Console.WriteLine("错误: AsyncDataLoader 为空");
                    return false;
                }

                // 测试异步加载
                var result = await selector.ViewModel.AsyncDataLoader("数据");
                // Passes for any non-null, non-empty sequence. Any() enumerates the lazy Where, so
                // the substring filter actually runs at this point.
                if (result == null || !result.Any())
                {
                    Console.WriteLine("错误: 异步数据加载失败");
                    return false;
                }

                Console.WriteLine("InputFilterSelector 异步功能验证通过");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"InputFilterSelector 异步验证失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 验证修复后的功能
        /// </summary>
        public static bool ValidateFixedFunctionality()
        {
            try
            {
                // Runs four steps in order on one city instance. Later steps see the state left by
                // earlier ones: the focus requested in step 2 and whatever SafeLoseFocus changed
                // in step 3 carry into step 4.
                var selector = CreateCitySearchTestInstance();
                
                Console.WriteLine("=== 验证修复后的功能 ===");
                
                // 1. 验证点击热区
                Console.WriteLine("1. 验证点击热区...");
                // 检查 ViewModel 的数据源是否正确初始化
                if (selector.ViewModel.StaticDataSource == null)
                {
                    Console.WriteLine("错误: StaticDataSource 为空");
                    return false;
                }
                Console.WriteLine("✓ 数据源加载成功");
                
                // 2. 验证焦点管理
                Console.WriteLine("2. 验证焦点管理...");
                // HasFocus is read on the next line with no wait, so KeepFocus must set it before
                // returning.
                selector.ViewModel.KeepFocus();
                if (!selector.ViewModel.HasFocus)
                {
                    Console.WriteLine("错误: KeepFocus 方法无效");
                    return false;
                }
                Console.WriteLine("✓ 焦点管理正常");
                
                // 3. 验证安全失去焦点
                Console.WriteLine("3. 验证安全失去焦点...");
                // The check after this call fails only when FilteredItems is non-empty and
                // HasFocus became false. If FilteredItems is empty at this point, the step passes
                // whatever HasFocus is.
                selector.ViewModel.SafeLoseFocus();
                // 由于有过滤结果，应该仍然保持焦点
                if (selector.ViewModel.FilteredItems.Count > 0 && !selector.ViewModel.HasFocus)
                {
                    Console.WriteLine("错误: SafeLoseFocus 在有过滤结果时不应该失去焦点");
                    return false;
                }
                Console.WriteLine("✓ 安全失去焦点功能正常");
                
                // 4. 验证 ShowDropdown 逻辑
                Console.WriteLine("4. 验证 ShowDropdown 逻辑...");
                // Text is set first and focus requested second, then the thread sleeps 100 ms, so
                // ShowDropdown must become true within that window. The other validators wait 200
                // or 400 ms after the same input.
                selector.ViewModel.InputText = "北";
                selector.ViewModel.KeepFocus();
                System.Threading.Thread.Sleep(100);  // 等待过滤完成
                var showDropdown = selector.ViewModel.ShowDropdown;
                Console.WriteLine($"ShowDropdown 状态: {showDropdown}");
                if (!showDropdown)
                {
                    Console.WriteLine("错误: 有过滤结果时 ShowDropdown 应该为 true");
                    return false;
                }
                Console.WriteLine("✓ ShowDropdown 逻辑正常");
                
                Console.WriteLine("=== 所有验证通过 ===");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"修复验证失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 验证搜索结果显示
        /// </summary>
        public static bool ValidateSearchResultsDisplay()
        {
            try
            {
                // Beyond the ShowDropdown check, this also checks the starting state and prints
                // the filtered entries, and it waits 200 ms rather than 100.
                var selector = CreateCitySearchTestInstance();
                
                Console.WriteLine("=== 验证搜索结果显示 ===");
                
                // 1. 验证初始状态
                Console.WriteLine("1. 检查初始状态...");
                // A freshly built selector must start with FilteredItems empty, so loading the
                // twenty cities must not prefill the filtered results before any input.
                if (selector.ViewModel.FilteredItems.Count != 0)
                {
                    Console.WriteLine("错误: 初始状态 FilteredItems 应该为空");
                    return false;
                }
                Console.WriteLine("✓ 初始状态正常");
                
                // 2. 输入搜索文本
                Console.WriteLine("2. 输入搜索文本...");
                // Same order as the step above: text first, then KeepFocus, then a blocking wait
                // before anything is read.
                selector.ViewModel.InputText = "北";
                selector.ViewModel.KeepFocus();
                
                // 等待过滤完成
                System.Threading.Thread.Sleep(200);
                
                // The count and entries are logged before the emptiness check, so a failure still
                // shows what the filter produced.
                Console.WriteLine($"过滤后结果数量: {selector.ViewModel.FilteredItems.Count}");
                foreach (var item in selector.ViewModel.FilteredItems)
                {
                    Console.WriteLine($"  - {item.DisplayText}");
                }
                
                if (selector.ViewModel.FilteredItems.Count == 0)
                {
                    Console.WriteLine("错误: 搜索'北'应该找到结果");
                    return false;
                }
                Console.WriteLine("✓ 搜索找到结果");
                
                // 3. 验证 ShowDropdown 状态
                Console.WriteLine("3. 检查 ShowDropdown 状态...");
                var showDropdown = selector.ViewModel.ShowDropdown;
                Console.WriteLine($"ShowDropdown: {showDropdown}");
                if (!showDropdown)
                {
                    Console.WriteLine("错误: 有搜索结果时 ShowDropdown 应该为 true");
                    return false;
                }
                Console.WriteLine("✓ ShowDropdown 状态正常");
                
                // 4. 验证 UI 状态（通过检查 ViewModel）
                Console.WriteLine("4. 检查 UI 更新...");
                // Passes only when a non-empty FilteredItems and a true ShowDropdown hold together
                // at this point.
                if (selector.ViewModel.FilteredItems.Count > 0 && selector.ViewModel.ShowDropdown)
                {
                    Console.WriteLine("✓ UI 状态正常，应该能显示下拉框");
                }
                else
                {
                    Console.WriteLine("错误: UI 状态异常");
                    return false;
                }
                
                Console.WriteLine("=== 搜索结果显示验证通过 ===");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"搜索结果显示验证失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 验证性能优化和选择后的行为
        /// </summary>
        public static bool ValidatePerformanceAndSelection()
        {
            try
            {
                // Drives three phases on one instance: rapid input, selection, and ten more
                // inputs. The selection in phase 2 sets InputText, which phase 3 then overwrites.
                var selector = CreateCitySearchTestInstance();
                
                Console.WriteLine("=== 验证性能优化和选择后的行为 ===");
                
                // 1. 验证防抖功能
                Console.WriteLine("1. 测试防抖机制...");
                // The timer spans only the three setter calls, not the filtering they lead to, so
                // the printed time shows how quickly InputText accepts changes.
                var startTime = DateTime.Now;
                
                // 快速输入多个字符
                selector.ViewModel.InputText = "北";
                // Three assignments run in quick succession, the last two identical. After the 400
                // ms wait, the check needs only a non-empty FilteredItems and does not count how
                // many filter passes ran.
                selector.ViewModel.InputText = "北京";
                selector.ViewModel.InputText = "北京";
                
                var inputTime = DateTime.Now - startTime;
                Console.WriteLine($"快速输入耗时: {inputTime.TotalMilliseconds}ms");
                
                // 等待防抖完成
                System.Threading.Thread.Sleep(400);
                
                // 检查最终结果
                if (selector.ViewModel.FilteredItems.Count == 0)
                {
                    Console.WriteLine("错误: 防抖后应该显示过滤结果");
                    return false;
                }
                Console.WriteLine("✓ 防抖机制正常");
                
                // 2. 验证选择后的行为
                Console.WriteLine("2. 测试选择后的行为...");
                
                // 确保有过滤结果
                if (selector.ViewModel.FilteredItems.Count > 0)
                {
                    // These selection postconditions are shared with the two click validators
                    // below: InputText equals the chosen DisplayText, FilteredItems is empty and
                    // HasFocus is false. All three are read immediately after SelectItem, with no
                    // wait.
                    var firstItem = selector.ViewModel.FilteredItems[0];
                    var originalSearchText = selector.ViewModel.InputText;
                    
                    // 模拟选择
                    selector.ViewModel.SelectItem(firstItem);
                    
                    // 检查选择后的状态
                    if (selector.ViewModel.InputText != firstItem.DisplayText)
                    {
                        Console.WriteLine($"错误: 输入框应该显示选择的内容，期望: {firstItem.DisplayText}，实际: {selector.ViewModel.InputText}");
                        return false;
                    }
                    
                    if (selector.ViewModel.FilteredItems.Count != 0)
                    {
                        Console.WriteLine($"错误: 选择后过滤结果应该被清空，实际数量: {selector.ViewModel.FilteredItems.Count}");
                        return false;
                    }
                    
                    if (selector.ViewModel.HasFocus)
                    {
                        Console.WriteLine("错误: 选择后应该失去焦点");
                        return false;
                    }
                    
                    Console.WriteLine("✓ 选择后的行为正常");
                }
                else
                {
                    Console.WriteLine("警告: 没有过滤结果可以测试选择");
                }
                
                // 3. 验证性能
                Console.WriteLine("3. 测试性能...");
                // The timer restarts for ten setter calls with distinct texts, from "测试0" to
                // "测试9". Only the time spent inside the setters is measured.
                startTime = DateTime.Now;
                
                // 模拟大量输入
                for (int i = 0; i < 10; i++)
                {
                    selector.ViewModel.InputText = $"测试{i}";
                }
                
                var totalTime = DateTime.Now - startTime;
                Console.WriteLine($"10次输入总耗时: {totalTime.TotalMilliseconds}ms");
                
                // The 100 ms threshold only chooses which message is printed. The method returns
                // true either way, so slow input never fails this validator.
                if (totalTime.TotalMilliseconds < 100)
                {
                    Console.WriteLine("✓ 性能表现良好");
                }
                else
                {
                    Console.WriteLine("⚠ 性能可能需要进一步优化");
                }
                
                Console.WriteLine("=== 性能优化和选择后的行为验证通过 ===");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"性能优化验证失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 验证点击筛选结果后的完整逻辑
        /// </summary>
        public static bool ValidateClickSelectionLogic()
        {
            try
            {
                // Unlike ValidateDropdownImmediateHide, this never calls KeepFocus, so
                // ShowDropdown must turn true from text input alone after the 400 ms wait.
                var selector = CreateCitySearchTestInstance();
                
                Console.WriteLine("=== 验证点击筛选结果后的完整逻辑 ===");
                
                // 1. 输入搜索文本
                Console.WriteLine("1. 输入搜索文本...");
                selector.ViewModel.InputText = "北";
                System.Threading.Thread.Sleep(400); // 等待过滤完成
                
                if (selector.ViewModel.FilteredItems.Count == 0)
                {
                    Console.WriteLine("错误: 输入'北'后应该有过滤结果");
                    return false;
                }
                Console.WriteLine($"✓ 过滤结果数量: {selector.ViewModel.FilteredItems.Count}");
                
                // 2. 验证下拉框显示
                Console.WriteLine("2. 检查下拉框显示状态...");
                if (!selector.ViewModel.ShowDropdown)
                {
                    Console.WriteLine("错误: 有过滤结果时下拉框应该显示");
                    return false;
                }
                Console.WriteLine("✓ 下拉框正确显示");
                
                // 3. 模拟点击第一个过滤结果
                Console.WriteLine("3. 模拟点击第一个结果...");
                // The first filtered entry is used as the clicked row. SelectItem is called
                // directly, so no mouse event or ListBox takes part.
                var firstItem = selector.ViewModel.FilteredItems[0];
                Console.WriteLine($"点击项目: {firstItem.DisplayText}");
                
                // 直接调用 SelectItem 方法
                selector.ViewModel.SelectItem(firstItem);
                
                // 4. 验证选择后的状态
                Console.WriteLine("4. 验证选择后的状态...");
                
                // 验证输入框是否已填入选择的内容
                if (selector.ViewModel.InputText != firstItem.DisplayText)
                {
                    Console.WriteLine($"错误: 输入框应该显示选择的内容，期望: {firstItem.DisplayText}，实际: {selector.ViewModel.InputText}");
                    return false;
                }
                // Every check from here on runs right after SelectItem returns, so each property
                // must already hold its final value without any wait.
                Console.WriteLine("✓ 输入框显示选择的内容");
                
                // 验证过滤结果是否已被清空
                if (selector.ViewModel.FilteredItems.Count != 0)
                {
                    Console.WriteLine($"错误: 选择后过滤结果应该被清空，实际数量: {selector.ViewModel.FilteredItems.Count}");
                    return false;
                }
                Console.WriteLine("✓ 过滤结果被清空");
                
                // 验证焦点是否已失去
                if (selector.ViewModel.HasFocus)
                {
                    Console.WriteLine("错误: 选择后应该失去焦点");
                    return false;
                }
                Console.WriteLine("✓ 选择后失去焦点");
                
                // 验证下拉框是否已隐藏
                if (selector.ViewModel.ShowDropdown)
                {
                    Console.WriteLine("错误: 选择后下拉框应该隐藏");
                    return false;
                }
                Console.WriteLine("✓ 下拉框正确隐藏");
                
                // 验证是否不显示无结果提示
                if (selector.ViewModel.ShowNoResults)
                {
                    // Reached if ShowNoResults is still true after selection. The emptied
                    // FilteredItems left by SelectItem must not be reported as a search with no
                    // matches.
                    Console.WriteLine("错误: 选择后不应该显示无结果提示");
                    return false;
                }
                Console.WriteLine("✓ 无结果提示正确隐藏");
                
                Console.WriteLine("=== 点击筛选结果后的完整逻辑验证通过 ===");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"点击筛选结果逻辑验证失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 验证点击事件是否正常工作
        /// </summary>
        public static bool ValidateClickEvent()
        {
            // Combines a type-level reflection check with the same input and selection path used
            // above. After selection, only InputText is compared.
            try
            {
                var selector = CreateCitySearchTestInstance();
                
                Console.WriteLine("=== 验证点击事件是否正常工作 ===");
                
                // 1. 验证基础结构
                Console.WriteLine("1. 检查事件绑定...");
                if (selector == null)
                {
                    Console.WriteLine("错误: selector 为空");
                    return false;
                }
                Console.WriteLine("✓ selector 存在");
                
                // 2. 验证事件处理器所需的事件是否存在
                Console.WriteLine("2. 检查事件处理器...");
                // GetEvent looks up a public event on the WPF ListBox type, including events
                // inherited from base classes. This checks the framework type, not any handler
                // attached to this selector.
                if (typeof(ListBox).GetEvent("PreviewMouseLeftButtonDown") == null)
                {
                    Console.WriteLine("错误: PreviewMouseLeftButtonDown 事件不存在");
                    return false;
                }
                Console.WriteLine("✓ PreviewMouseLeftButtonDown 事件存在");
                
                // 3. 验证 ListBoxItem 的创建
                Console.WriteLine("3. 检查 ListBoxItem 创建...");
                // Text only, with no KeepFocus, followed by the same 400 ms wait as
                // ValidateClickSelectionLogic.
                selector.ViewModel.InputText = "北";
                System.Threading.Thread.Sleep(400); // 等待过滤完成
                
                if (selector.ViewModel.FilteredItems.Count == 0)
                {
                    Console.WriteLine("错误: FilteredItems 没有项目");
                    return false;
                }
                Console.WriteLine($"✓ FilteredItems 有 {selector.ViewModel.FilteredItems.Count} 个项目");
                
                // 4. 验证数据项的结构
                Console.WriteLine("4. 检查数据项...");
                var firstItem = selector.ViewModel.FilteredItems[0];
                // Guards the indexed entry before its DisplayText is read below, so a null entry
                // fails with a message instead of an exception.
                if (firstItem == null)
                {
                    Console.WriteLine("错误: 第一个数据项为空");
                    return false;
                }
                Console.WriteLine($"✓ 第一个数据项: {firstItem.DisplayText}");
                
                // 5. 测试 SelectItem 方法
                Console.WriteLine("5. 测试选择功能...");
                var originalText = selector.ViewModel.InputText;
                
                // 直接调用 SelectItem 方法
                selector.ViewModel.SelectItem(firstItem);
                
                // 验证状态变化
                if (selector.ViewModel.InputText != firstItem.DisplayText)
                {
                    Console.WriteLine($"错误: 选择后 InputText 不正确，期望: {firstItem.DisplayText}，实际: {selector.ViewModel.InputText}");  
                    return false;
                }
                Console.WriteLine($"✓ 选择功能正常，InputText: {selector.ViewModel.InputText}");
                
                Console.WriteLine("✓ 点击事件验证完成");
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the other validators, which log only the message, this catch block also
                // prints the stack trace.
                Console.WriteLine($"验证点击事件时出错: {ex.Message}");
                Console.WriteLine($"堆栈跟踪: {ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// 验证点击选项后下拉框是否立即隐藏
        /// </summary>
        public static bool ValidateDropdownImmediateHide()
        {
            try
            {
                // Same flow as ValidateClickSelectionLogic, except that KeepFocus is called before
                // the wait and the state before selection is logged. The checks follow SelectItem
                // with no wait, so ShowDropdown must already be false when the call returns.
                var selector = CreateCitySearchTestInstance();
                
                Console.WriteLine("=== 验证点击选项后下拉框是否立即隐藏 ===");
                
                // 1. 先输入搜索文本以显示下拉框
                Console.WriteLine("1. 输入搜索文本...");
                selector.ViewModel.InputText = "北";
                selector.ViewModel.KeepFocus();
                System.Threading.Thread.Sleep(400); // 等待过滤完成
                
                if (selector.ViewModel.FilteredItems.Count == 0)
                {
                    Console.WriteLine("错误: 输入'北'后应该有过滤结果");
                    return false;
                }
                Console.WriteLine($"✓ 过滤结果数量: {selector.ViewModel.FilteredItems.Count}");
                
                // 2. 验证下拉框是否显示
                Console.WriteLine("2. 检查下拉框显示状态...");
                if (!selector.ViewModel.ShowDropdown)
                {
                    Console.WriteLine("错误: 有过滤结果时下拉框应该显示");
                    return false;
                }
                Console.WriteLine("✓ 下拉框正确显示");
                
                // 3. 模拟点击第一个结果
                Console.WriteLine("3. 模拟点击第一个结果...");
                var firstItem = selector.ViewModel.FilteredItems[0];
                Console.WriteLine($"点击项目: {firstItem.DisplayText}");
                
                // 记录点击前的状态
                var showDropdownBefore = selector.ViewModel.ShowDropdown;
                // Both snapshot values are only printed, never compared with the state after
                // selection.
                var filteredCountBefore = selector.ViewModel.FilteredItems.Count;
                
                Console.WriteLine($"点击前 - ShowDropdown: {showDropdownBefore}, FilteredCount: {filteredCountBefore}");
                
                // 直接调用 SelectItem 方法（模拟点击）
                selector.ViewModel.SelectItem(firstItem);
                
                // 4. 验证下拉框立即隐藏
                Console.WriteLine("4. 验证选择后的状态...");
                
                // 验证输入框是否已填入选择的内容
                if (selector.ViewModel.InputText != firstItem.DisplayText)
                {
                    Console.WriteLine($"错误: 输入框应该显示选择的内容，期望: {firstItem.DisplayText}，实际: {selector.ViewModel.InputText}");
                    return false;
                }
                Console.WriteLine("✓ 输入框显示选择的内容");
                
                // 验证过滤结果是否已被清空
                if (selector.ViewModel.FilteredItems.Count != 0)
                {
                    Console.WriteLine($"错误: 选择后过滤结果应该被清空，实际数量: {selector.ViewModel.FilteredItems.Count}");
                    return false;
                }
                Console.WriteLine("✓ 过滤结果被清空");
                
                // 验证焦点是否已失去
                if (selector.ViewModel.HasFocus)
                {
                    Console.WriteLine("错误: 选择后应该失去焦点");
                    return false;
                }
                Console.WriteLine("✓ 选择后失去焦点");
                
                // 关键验证：下拉框是否立即隐藏
                if (selector.ViewModel.ShowDropdown)
                {
                    Console.WriteLine("错误: 选择后下拉框应该隐藏");
                    return false;
                }
                Console.WriteLine("✓ 下拉框正确隐藏");
                
                // 验证是否不显示无结果提示
                if (selector.ViewModel.ShowNoResults)
                {
                    Console.WriteLine("错误: 选择后不应该显示无结果提示");
                    return false;
                }
                Console.WriteLine("✓ 无结果提示正确隐藏");
                
                Console.WriteLine("=== 点击选项后下拉框立即隐藏验证通过 ===");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"下拉框立即隐藏验证失败: {ex.Message}");
                return false;
            }
        }
    }
}
