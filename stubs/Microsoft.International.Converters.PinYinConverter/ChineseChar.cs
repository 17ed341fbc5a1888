// Stub: stands in for ChineseChar of the outside package Microsoft.International.Converters.
// PinYinConverter (Microsoft Visual Studio International Pack), which no NuGet registry serves.
// Written from its one caller (003 Business/MarkGridViewModel.cs: ChineseChar.IsValidChar(char),
// new ChineseChar(char), Pinyins.Count, Pinyins[0]).
// THIS IS NOT A PINYIN DICTIONARY. Real pinyin needs a table of every Chinese character, which a
// small stand-in cannot hold. This one knows only the few hundred characters below, chosen from
// common security names, with their readings in the form the caller expects (upper-case letters,
// then the tone digit 1-5; "V" for u-umlaut). Any other character is not valid here, so the caller
// keeps it as it is instead of spelling it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.International.Converters.PinYinConverter
{
    /// <summary>
    /// One Chinese character and its pinyin readings, from the small table of this stand-in.
    /// </summary>
    public class ChineseChar
    {
        /// <summary>
        /// Each entry is the character, a colon, and its readings split by '/', the most usual
        /// reading in security names first.
        /// </summary>
        private static readonly string[] Table =
        {
            "中:ZHONG1/ZHONG4 国:GUO2 银:YIN2 行:HANG2/XING2 平:PING2 安:AN1 工:GONG1 商:SHANG1 建:JIAN4 设:SHE4",
            "农:NONG2 业:YE4 招:ZHAO1 科:KE1 技:JI4 电:DIAN4 子:ZI3 股:GU3 份:FEN4 集:JI2",
            "团:TUAN2 控:KONG4 能:NENG2 源:YUAN2 新:XIN1 华:HUA2 东:DONG1 南:NAN2 西:XI1 北:BEI3",
            "上:SHANG4 海:HAI3 深:SHEN1 圳:ZHEN4 京:JING1 天:TIAN1 津:JIN1 金:JIN1 融:RONG2 证:ZHENG4",
            "券:QUAN4 保:BAO3 险:XIAN3 医:YI1 药:YAO4 生:SHENG1 物:WU4 材:CAI2 料:LIAO4 化:HUA4",
            "学:XUE2 汽:QI4 车:CHE1 通:TONG1 信:XIN4 网:WANG3 络:LUO4 软:RUAN3 件:JIAN4 数:SHU4/SHU3",
            "据:JU4 息:XI1 光:GUANG1 伏:FU2 力:LI4 石:SHI2 油:YOU2 茅:MAO2 台:TAI2 五:WU3",
            "粮:LIANG2 液:YE4 美:MEI3 的:DE5/DI4 格:GE2 万:WAN4 宁:NING2 德:DE2 时:SHI2 代:DAI4",
            "比:BI3 亚:YA4 迪:DI2 长:CHANG2/ZHANG3 城:CHENG2 江:JIANG1 发:FA1 展:ZHAN3 传:CHUAN2 媒:MEI2",
            "航:HANG2 空:KONG1 铁:TIE3 路:LU4 港:GANG3 口:KOU3 钢:GANG1 有:YOU3 色:SE4 煤:MEI2",
            "炭:TAN4 水:SHUI3 泥:NI2 房:FANG2 地:DI4 产:CHAN3 消:XIAO1 费:FEI4 食:SHI2 品:PIN3",
            "饮:YIN3 酒:JIU3 家:JIA1 用:YONG4 器:QI4 机:JI1 械:XIE4 装:ZHUANG1 备:BEI4 智:ZHI4",
            "造:ZAO4 创:CHUANG4 高:GAO1 实:SHI2 合:HE2 大:DA4 人:REN2 民:MIN2 交:JIAO1 兴:XING1",
            "浦:PU3 贵:GUI4 州:ZHOU1 云:YUN2 四:SI4 川:CHUAN1 湖:HU2 广:GUANG3 福:FU2 浙:ZHE4",
            "苏:SU1 山:SHAN1 河:HE2 重:ZHONG4/CHONG2 庆:QING4 成:CHENG2 都:DU1/DOU1 武:WU3 汉:HAN4 陕:SHAN3",
            "甘:GAN1 青:QING1 藏:ZANG4/CANG2 内:NEI4 蒙:MENG2 古:GU3 吉:JI2 林:LIN2 辽:LIAO2 黑:HEI1",
            "龙:LONG2 泰:TAI4 康:KANG1 健:JIAN4 恒:HENG2 瑞:RUI4 泽:ZE2 达:DA2 利:LI4 益:YI4",
            "鑫:XIN1 宝:BAO3 丰:FENG1 盛:SHENG4 昌:CHANG1 隆:LONG2 和:HE2 正:ZHENG4 明:MING2 阳:YANG2",
            "太:TAI4 星:XING1 宇:YU3 之:ZHI1 投:TOU2 资:ZI1 基:JI1 环:HUAN2 境:JING4 运:YUN4",
            "输:SHU1 流:LIU2 半:BAN4 导:DAO3 体:TI3 芯:XIN1 片:PIAN4 算:SUAN4 视:SHI4 讯:XUN4",
            "移:YI2 动:DONG4 联:LIAN2 立:LI4 威:WEI1 纺:FANG3 织:ZHI1 服:FU2 饰:SHI4 旅:LV3",
            "游:YOU2 店:DIAN4 乐:LE4/YUE4 园:YUAN2 牧:MU4 渔:YU2 种:ZHONG3/ZHONG4 猪:ZHU1 温:WEN1 氏:SHI4",
            "一:YI1 二:ER4 三:SAN1 六:LIU4 七:QI1 八:BA1 九:JIU3 十:SHI2 百:BAI3 千:QIAN1",
            "亿:YI4 方:FANG1 元:YUAN2 世:SHI4 纪:JI4 界:JIE4 际:JI4 洋:YANG2 湾:WAN1 岛:DAO3",
            "门:MEN2 厦:XIA4/SHA4 珠:ZHU1 波:BO1 杭:HANG2 绍:SHAO4 无:WU2 锡:XI1 常:CHANG2 徐:XU2",
            "扬:YANG2 肥:FEI2 芜:WU2 徽:HUI1 闽:MIN3 赣:GAN4 鲁:LU3 豫:YU4 冀:JI4 晋:JIN4",
            "粤:YUE4 桂:GUI4 琼:QIONG2 黔:QIAN2 渝:YU2 首:SHOU3 开:KAI1 区:QU1 市:SHI4 省:SHENG3",
            "退:TUI4 指:ZHI3 期:QI1 货:HUO4 债:ZHAI4 同:TONG2 花:HUA1 顺:SHUN4 财:CAI2 富:FU4",
            "尔:ER3 居:JU1 丽:LI4 洁:JIE2 白:BAI2 仔:ZAI3 双:SHUANG1 汇:HUI4 牛:NIU2 乳:RU3",
            "晨:CHEN2 鸣:MING2 纸:ZHI3 岩:YAN2 矿:KUANG4 紫:ZI3 铜:TONG2 铝:LV3 锂:LI3 稀:XI1",
            "土:TU3 黄:HUANG2 核:HE2 风:FENG1 储:CHU3 氢:QING1 气:QI4 燃:RAN2 热:RE4 供:GONG1",
            "军:JUN1 船:CHUAN2 飞:FEI1 卫:WEI4 测:CE4 检:JIAN3 验:YAN4",
        };

        private static readonly Dictionary<char, ReadOnlyCollection<string>> Readings = BuildReadings();

        public ChineseChar(char ch)
        {
            if (!Readings.TryGetValue(ch, out ReadOnlyCollection<string> pinyins))
            {
                throw new NotSupportedException($"'{ch}' is not in the pinyin table of this stand-in.");
            }
            Pinyins = pinyins;
        }

        /// <summary>
        /// The readings of the character: upper-case pinyin ending in its tone digit, e.g. "ZHONG1".
        /// </summary>
        public ReadOnlyCollection<string> Pinyins { get; }

        /// <summary>
        /// Whether the character has readings here (only the characters of the small table).
        /// </summary>
        public static bool IsValidChar(char ch)
        {
            return Readings.ContainsKey(ch);
        }

        private static Dictionary<char, ReadOnlyCollection<string>> BuildReadings()
        {
            var readings = new Dictionary<char, ReadOnlyCollection<string>>();
            foreach (string line in Table)
            {
                foreach (string entry in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    readings[entry[0]] = Array.AsReadOnly(entry.Substring(2).Split('/'));
                }
            }
            return readings;
        }
    }
}
