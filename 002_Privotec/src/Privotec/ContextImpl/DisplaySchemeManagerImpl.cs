/*
 * Registers the display-scheme converters on the shared interface factory and exposes them as
 * properties that look them up again on every read. AuxiliaryFacilitiesImpl calls
 * RegisterInterfaces with its own factory, so these converters live in the same registry as the
 * other auxiliary services.
 */
using Privotec.Context;
using Privotec.Sdk;
using Privotec.Util;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// 提供显示方案的管理器
    /// </summary>
    internal class DisplaySchemeManagerImpl : Singleton<DisplaySchemeManagerImpl>, IDisplaySchemeManager
    {
        internal void RegisterInterfaces(IInterfaceFactory interfaceFactory)
        {
            InterfaceFactory = interfaceFactory;

            // Each resolver returns the converter's singleton, so repeated lookups yield the same
            // instance.
            interfaceFactory.AddInterfaceResolver<Context.DisplayScheme.IColorKeyConverter>(() => ContextImpl.ColorConvert.GetInstance());
            interfaceFactory.AddInterfaceResolver<Context.DisplayScheme.IFieldTextConverter>(() => ContextImpl.FieldTextConverter.GetInstance());
            interfaceFactory.AddInterfaceResolver<INumberConverter>(() => ContextImpl.NumberConverter.GetInstance());
            interfaceFactory.AddInterfaceResolver<IAxisScaleAdapter>(() => ContextImpl.AxisScaleAdapter.GetInstance());
            interfaceFactory.AddInterfaceResolver<Context.DisplayScheme.IColorKeyConverter>(() => ColorConvert.GetInstance());

            // The manager itself is added with AddInterfaceInstance, unlike the converters, which
            // are added as resolver delegates.
            interfaceFactory.AddInterfaceInstance<IDisplaySchemeManager>(this);
        }

        /// <summary>
        /// This is null until RegisterInterfaces runs, and every property dereferences it directly.
        /// </summary>
        private IInterfaceFactory InterfaceFactory { get; set; }

        /// <summary>
        /// 颜色转换
        /// </summary>
        public Context.DisplayScheme.IColorKeyConverter ColorKeyConverter => InterfaceFactory.GetInterface<Context.DisplayScheme.IColorKeyConverter>();
        /// <summary>
        /// 字段文本转换
        /// </summary>
        public Context.DisplayScheme.IFieldTextConverter FieldTextConverter => InterfaceFactory.GetInterface<Context.DisplayScheme.IFieldTextConverter>();
        /// <summary>
        /// 数字转换
        /// </summary>
        public INumberConverter NumberConverter => InterfaceFactory.GetInterface<INumberConverter>();
        /// <summary>
        /// 坐标轴刻度适配
        /// </summary>
        public IAxisScaleAdapter AxisScaleAdapter => InterfaceFactory.GetInterface<IAxisScaleAdapter>();

    }
}
