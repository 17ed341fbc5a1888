/*
 * Builds a demo element: a SubdivideCardColumn on a black background, bound through its
 * DataContext to a SubdivideCardColumnViewModel, which is then filled with four hard-coded cards
 * via UpdateData. Each card is a SubdivideCardViewModel whose four corner blocks are
 * RichTextBlockViewModel instances. Each block holds an ordered list of text runs, and each run
 * may carry a brush key for its colour. No data is handed to the column directly; the cards reach
 * it only through the view model set as its DataContext. Nothing is cached, so every Create call
 * builds a fresh column, view model and card list.
 */
using Privotec.UI;
using PrefabComponent.Base;
using PrefabComponent.UI;
using PrefabComponent.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIDemo.Example
{
    /// <summary>
    /// Stateless static holder whose only member is Create, so callers use it as a factory for a
    /// ready-filled demo column.
    /// </summary>
    public static class SubdivideColumnExample
    {
        /// <summary>
        /// Returns the column typed as UIElement, so a caller can place it in any WPF container
        /// without knowing the column or view model types.
        /// </summary>
        public static UIElement Create()
        {
            // The view model is created before the column so the initializer below can set it as
            // DataContext, and UpdateData can fill it afterwards.
            var vm = new SubdivideCardColumnViewModel();

            // The background is a fixed Brushes.Black value here. The text runs, by contrast, pick
            // their colours through BrushKeys.
            var col = new SubdivideCardColumn
            {
                Background = Brushes.Black,
                DataContext = vm
            };

            // The four cards differ only in their top-left block. The first splits name and count
            // into two runs, so only the name gets Yellow6. The second and third keep name and
            // count in a single Yellow6 run. The fourth has a single run with no brush key. All
            // four repeat identical top-right, bottom-left and bottom-right blocks. For example,
            // the top-right runs "57", "/" and "8" use DataRise, no key and DataFall in that
            // order, so colours vary per run within one block. The target-typed new() entries take
            // their type, SubdivideCardViewModel, from the list declaration.
            List<SubdivideCardViewModel> demoData = [

                new()
                {
                    // Each corner block is a BulkObservableCollection of runs, rendered in list
                    // order. A run whose ForegroundBrushKey is not set in the initializer keeps
                    // that property's default value.
                    TopLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="军工装备", ForegroundBrushKey = BrushKeys.Yellow6 },
                            new RichTextRunViewModel{ Text="（81）"},
                        },
                    },
                    TopRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="57", ForegroundBrushKey = BrushKeys.DataRise},
                            new RichTextRunViewModel{ Text="/"},
                            new RichTextRunViewModel{ Text="8", ForegroundBrushKey = BrushKeys.DataFall},
                        },
                    },
                    BottomLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="+9.28%", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                    BottomRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="2家涨停", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                },

                new()
                {
                    TopLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="地面兵装（12）", ForegroundBrushKey = BrushKeys.Yellow6 },
                        },
                    },
                    TopRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="57", ForegroundBrushKey = BrushKeys.DataRise},
                            new RichTextRunViewModel{ Text="/"},
                            new RichTextRunViewModel{ Text="8", ForegroundBrushKey = BrushKeys.DataFall},
                        },
                    },
                    BottomLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="+9.28%", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                    BottomRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="2家涨停", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                },

                new()
                {
                    TopLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="航空装备（50）", ForegroundBrushKey = BrushKeys.Yellow6 },
                        },
                    },
                    TopRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="57", ForegroundBrushKey = BrushKeys.DataRise},
                            new RichTextRunViewModel{ Text="/"},
                            new RichTextRunViewModel{ Text="8", ForegroundBrushKey = BrushKeys.DataFall},
                        },
                    },
                    BottomLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="+9.28%", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                    BottomRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="2家涨停", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                },

                new()
                {
                    TopLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="航天装备（9）"},
                        },
                    },
                    TopRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="57", ForegroundBrushKey = BrushKeys.DataRise},
                            new RichTextRunViewModel{ Text="/"},
                            new RichTextRunViewModel{ Text="8", ForegroundBrushKey = BrushKeys.DataFall},
                        },
                    },
                    BottomLeftContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="+9.28%", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                    BottomRightContent = new RichTextBlockViewModel
                    {
                        RichTextRuns = new BulkObservableCollection<RichTextRunViewModel>()
                        {
                            new RichTextRunViewModel{ Text="2家涨停", ForegroundBrushKey = BrushKeys.DataRise},
                        },
                    },
                }
            ];

            // The whole card list is passed in one call, after the column has already been bound
            // to vm. Changing the order of these two steps would not change what Create returns,
            // because the column only sees the data through vm.
            vm.UpdateData(demoData);

            // Returns the column rather than vm; a caller that needs the view model must read it
            // back from the column's DataContext.
            return col;
        }
    }
}
