using System.Collections.Generic;

namespace Com.ZenmeTro.M.Model.SupplierProduct
{
    /// <summary>
    /// 过滤条件：名称（或参数键）、参数键、可选项
    /// </summary>
    public class Condition
    {
        public Condition(string name, string key, List<ConditionItem> items)
        {
            this.Name = name;
            this.Key = key;
            this.Items = items;
        }

        public string Name { get; set; }
        public string Key { get; set; }
        public ICollection<ConditionItem> Items { get; set; }
    }
}
