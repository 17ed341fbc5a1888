/*
 * Holds the display settings of a key-value prefab as observable properties, and lets any thread
 * change the list, layout, type size and line count by posting each assignment to the WPF
 * dispatcher. InvalidatePrefab re-posts the current list to force a refresh. SaveConfig dumps the
 * public properties to indented JSON.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using PrefabComponent.Base;

namespace PrefabComponent.Business
{
	public partial class AcrossViewModel : BaseViewModel
	{
		[ObservableProperty] private List<KeyValueItem> keyValueItems = new();

		[ObservableProperty] private bool isVerticalLayout;

		[ObservableProperty] private TypeSizes typeSize = TypeSizes.Medium; // 公告标题字体大小

		[ObservableProperty] private Thickness cellMargin = new(4, 0, 4, 0); // 单元格边距

		[ObservableProperty] private double pageMargin = 0; // 页面边距

		[ObservableProperty] private double slotMargin = 4; // 槽位间间距

		[ObservableProperty] private double columnWidth = 180;

		[ObservableProperty] private string featureIconKey = "DrawingGroup.AcrossTip"; // 公告特色标签图标

		[ObservableProperty] private double featureIconWidth = 14;

		[ObservableProperty] private double featureIconHeigh = 14;

		/// <summary>
		/// Starts at int.MaxValue, the largest int value, until SetDisplayLines posts another
		/// count.
		/// </summary>
		[ObservableProperty] private int displayLines = int.MaxValue;
		[ObservableProperty] private Func<string, DockPanel> getFeatureContent;

		public void SetKeyValueItems(List<KeyValueItem> keyValueItems)
		{
			// BeginInvoke queues the assignment on the UI thread and returns at once, so the
			// property and its change notification update after this method returns; the other
			// setters follow the same pattern.
			Application.Current.Dispatcher
			           .BeginInvoke(new Action(() => KeyValueItems = keyValueItems));
		}

		public void SetAcrossLayout(bool isVerticalLayout)
		{
			Application.Current.Dispatcher
			           .BeginInvoke(new Action(() => IsVerticalLayout = isVerticalLayout));
		}

		public void SetAcrossTypeSize(TypeSizes typeSize)
		{
			Application.Current.Dispatcher
			           .BeginInvoke(new Action(() => TypeSize = typeSize));
		}

		/// <summary>
		/// Every public instance property is written under its own name, with delegate values such as
		/// GetFeatureContent written as null, and reflection does not guarantee the key order.
		/// </summary>
		public string SaveConfig()
		{
			var type = GetType();

			var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

			var dict = new Dictionary<string, object>();

			foreach (var property in properties)
			{
				// Delegate-typed properties such as GetFeatureContent are written as null instead
				// of being read. GetType gives the runtime type, so subclass and BaseViewModel
				// properties are included too.
				var value = typeof(Delegate).IsAssignableFrom(property.PropertyType) ? null : property.GetValue(this);

				dict.Add(property.Name, value);
			}

			return JsonConvert.SerializeObject(dict, Formatting.Indented);
		}

		public override void InvalidatePrefab()
		{
			// ToList builds a new list with the same items, so the generated setter sees a
			// different reference and raises a change notification although the contents are
			// unchanged.
			SetKeyValueItems(KeyValueItems.ToList());
		}

		public void SetDisplayLines(int lineCount)
		{
			Application.Current.Dispatcher
			           .BeginInvoke(new Action(() => DisplayLines = lineCount));
		}
	}
}
