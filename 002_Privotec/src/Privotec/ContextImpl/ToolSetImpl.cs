/*
 * Gives modules one object through which to reach helper tools. RegisterInterfaces stores the
 * factory, adds a resolver for the JSON helper and registers this object as IToolSet. Every
 * property then looks up its interface on the stored factory at each read. Only the JSON helper
 * and the tool set itself are added by this class; the other properties return whatever the
 * factory holds for their interface.
 */
using Privotec.Context;
using Privotec.Util;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// 存取一些辅助类
    /// </summary>
    internal class ToolSetImpl : Singleton<ToolSetImpl>, IToolSet
    {
        /// <summary>
        /// A null factory is accepted through the null-conditional calls: nothing is registered and
        /// the stored factory stays null. After that, the first thirteen properties, MathTool
        /// through GarvitiaBase64, throw NullReferenceException, while ClipboardHelper,
        /// PinYinHelper, LogicTreeHelper and VisualTreeHelper return null.
        /// </summary>
        public void RegisterInterfaces(IInterfaceFactory interfaceFactory)
        {
            InterfaceFactory = interfaceFactory;
            // The resolver hands back the JsonHelper singleton, so each read of JsonHelper sees
            // one shared helper.
            interfaceFactory?.AddInterfaceResolver<Context.Tools.IJsonHelper>(() => Context.Tools.JsonHelper.GetInstance());
            // Registering itself lets other code get this same tool set from the factory as
            // IToolSet.
            interfaceFactory?.AddInterfaceInstance<IToolSet>(this);
        }

        /// <summary>
        /// Calling RegisterInterfaces again replaces the factory that all the properties read from.
        /// </summary>
        private IInterfaceFactory InterfaceFactory { get; set; }

        /// <summary>
        /// 数学相关的帮助类。
        /// </summary>
        public Context.Tools.IMathTool MathTool => InterfaceFactory.GetInterface<Context.Tools.IMathTool>();

        /// <summary>
        /// xml相关帮助类
        /// </summary>
        public Context.Tools.IXmlHelper XmlHelper => InterfaceFactory.GetInterface<Context.Tools.IXmlHelper>();

        /// <summary>
        /// json相关帮助类
        /// </summary>
        public Context.Tools.IJsonHelper JsonHelper => InterfaceFactory.GetInterface<Context.Tools.IJsonHelper>();

        /// <summary>
        /// ini文件帮助类
        /// </summary>
        public Context.Tools.IIniFileHelper IniFileHelper => InterfaceFactory.GetInterface<Context.Tools.IIniFileHelper>();

        /// <summary>
        /// 文件帮助类
        /// </summary>
        public Context.Tools.IFileHelper FileHelper => InterfaceFactory.GetInterface<Context.Tools.IFileHelper>();

        /// <summary>
        /// 文件夹帮助类
        /// </summary>
        public Context.Tools.IDirectoryHelper DirectoryHelper => InterfaceFactory.GetInterface<Context.Tools.IDirectoryHelper>();

        /// <summary>
        /// 半角全角互转类
        /// </summary>
        public Context.Tools.ISbcDbc SbcDbcTool => InterfaceFactory.GetInterface<Context.Tools.ISbcDbc>();

        /// <summary>
        /// md5帮助类
        /// </summary>
        public Context.Tools.IMd5Helper Md5Helper => InterfaceFactory.GetInterface<Context.Tools.IMd5Helper>();

        /// <summary>
        /// Cryptography,包括md5，des，rsa等，处理字符串、数据的加密解密。
        /// </summary>
        public Context.Tools.ICryptography CryptographyTool => InterfaceFactory.GetInterface<Context.Tools.ICryptography>();

        /// <summary>
        /// 对象相关的的类
        /// </summary>
        public Context.Tools.IObjectHelper ObjectHelper => InterfaceFactory.GetInterface<Context.Tools.IObjectHelper>();

        /// <summary>
        /// 集合拓展类
        /// </summary>
        public Context.Tools.ICollectionExtension CollectionExtension => InterfaceFactory.GetInterface<Context.Tools.ICollectionExtension>();

        /// <summary>
        /// 数字相关的类
        /// </summary>
        public Context.Tools.INumberHelper NumberHelper => InterfaceFactory.GetInterface<Context.Tools.INumberHelper>();

        /// <summary>
        /// base64编码
        /// </summary>
        public Context.Tools.IGarvitiaBase64 GarvitiaBase64 => InterfaceFactory.GetInterface<Context.Tools.IGarvitiaBase64>();

        /// <summary>
        /// 剪切板
        /// </summary>
        public Context.Tools.IClipboardHelper ClipboardHelper => InterfaceFactory?.GetInterface<Context.Tools.IClipboardHelper>();

        /// <summary>
        /// 拼音帮助类
        /// </summary>
        public Context.Tools.IPinYinHelper PinYinHelper => InterfaceFactory?.GetInterface<Context.Tools.IPinYinHelper>();

        /// <summary>
        /// 逻辑树帮助类
        /// </summary>
        public Context.Tools.ILogicTreeHelper LogicTreeHelper => InterfaceFactory?.GetInterface<Context.Tools.ILogicTreeHelper>();

        /// <summary>
        /// 可视化树帮助类
        /// </summary>
        public Context.Tools.IVisualTreeHelper VisualTreeHelper => InterfaceFactory?.GetInterface<Context.Tools.IVisualTreeHelper>();
    }
}
