/*
 * Collects the shared auxiliary services behind one facade: RegisterInterfaces keeps the factory,
 * lets DisplaySchemeManagerImpl add its own resolvers to that same factory, adds resolvers for the
 * global timer, the hook service and the HTTP helper, and then registers this object as
 * IAuxiliaryFacilities. Every property asks the stored factory again on each read, so nothing is
 * cached here and a later registration on the factory is seen at once. RegisterInterfaces has to
 * run before any property is read.
 */
using Privotec.Context;
using Privotec.Sdk;
using Privotec.Util;
using System.Collections.Concurrent;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// 与服务器、数据中心交互
    /// </summary>
    internal class AuxiliaryFacilitiesImpl : Singleton<AuxiliaryFacilitiesImpl>, IAuxiliaryFacilities
    {
        /// <summary>
        /// Call this with the factory before the properties are used. Most of them dereference the
        /// stored factory directly and throw NullReferenceException while it is still null, while
        /// TraceIDControl and PrivotecHttp return null instead.
        /// </summary>
        internal void RegisterInterfaces(IInterfaceFactory interfaceFactory)
        {
            InterfaceFactory = interfaceFactory;
            // The display-scheme converters are registered on the same factory, so
            // DisplaySchemeManager and this facade resolve from one registry.
            DisplaySchemeManagerImpl.GetInstance().RegisterInterfaces(interfaceFactory);

            interfaceFactory.AddInterfaceResolver<IGlobalTimer>(() => GlobalTimers.Instance);
            interfaceFactory.AddInterfaceResolver<IPrivotecCbas>(() => Context.PrivotecCbas.GetInstance());
            interfaceFactory.AddInterfaceResolver<IPrivotecHttp>(() => ContextImpl.PrivotecHttp.GetInstance());

            interfaceFactory.AddInterfaceInstance<IAuxiliaryFacilities>(this);

        }

        private IInterfaceFactory InterfaceFactory { get; set; }

        /// <summary>
        /// 显示方案
        /// </summary>
        public IDisplaySchemeManager DisplaySchemeManager => DisplaySchemeManagerImpl.GetInstance();

        /// <summary>
        /// 全局定时器
        /// </summary>
        public IGlobalTimer GlobalTimer => InterfaceFactory.GetInterface<IGlobalTimer>();

        /// <summary>
        /// 服务状态管理中心
        /// </summary>
        public IServiceStatusCenter ServiceStatusCenter => InterfaceFactory.GetInterface<IServiceStatusCenter>();

        /// <summary>
        /// 云存储
        /// </summary>
        public ICloudStorage CloudStorage => InterfaceFactory.GetInterface<ICloudStorage>();

        /// <summary>
        /// 应用性能监控
        /// </summary>
        public IApmCenter ApmCenter => InterfaceFactory.GetInterface<IApmCenter>();

        /// <summary>
        /// 钩子
        /// </summary>
        public IPrivotecCbas PrivotecCbas => InterfaceFactory.GetInterface<IPrivotecCbas>();

        /// <summary>
        /// 日志
        /// </summary>
        public ILogger Logger => InterfaceFactory.GetInterface<ILogger>();

        /// <summary>
        /// 内容安全检查器
        /// </summary>
        public IContentSecurityChecker ContentSecurityChecker => InterfaceFactory.GetInterface<IContentSecurityChecker>();

        /// <summary>
        /// traceid控制器
        /// </summary>
        public ITraceIDControl TraceIDControl => InterfaceFactory?.GetInterface<ITraceIDControl>();

        /// <summary>
        /// http请求
        /// </summary>
        public IPrivotecHttp PrivotecHttp => InterfaceFactory?.GetInterface<IPrivotecHttp>();
    }
}
