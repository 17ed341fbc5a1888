/*
 * Plain property holders: GgtNetBuyModel pairs a Time and a NetBuyAmount with a SecurityCode,
 * GgtNetBuySeriesMeta holds a code, name and colour key, and GgtNetBuyConfigModel holds a single
 * integer TypeIndex.
 */
using PrefabComponent.Base;
using System;

namespace PrefabComponent.Model
{
    public class GgtNetBuyModel : BaseModel
    {
        public DateTime Time { get; set; }
        public double NetBuyAmount { get; set; }
        public string SecurityCode { get; set; }
        public GgtNetBuyModel() : base() { }
    }

    public class GgtNetBuySeriesMeta
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string ColorKey { get; set; }
        public GgtNetBuySeriesMeta() : base() { }
    }

    public class GgtNetBuyConfigModel
    {
        public int TypeIndex { get; set; }
    }
}
