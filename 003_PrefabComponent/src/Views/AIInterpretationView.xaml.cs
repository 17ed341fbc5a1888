using PrefabComponent.Base;

namespace PrefabComponent.Views
{
    /// <summary>
    /// The interpretation of a stock: industry, businesses and related concepts.
    /// </summary>
    public partial class AIInterpretationView : BasePrefab
    {
        public AIInterpretationView()
        {
            InitializeComponent();
        }
    }
}
