/*
 * Annotation whose drawing comes from a delegate: Render runs the base render and then the stored
 * Action on the same context, and clipping is lifted by returning OxyRect.Everything.
 */
using OxyPlot;
using OxyPlot.Annotations;
using System;

namespace PrefabComponent.Prefab.Component
{
    public class DelegateAnnotation : Annotation
    {
        public DelegateAnnotation(Action<IRenderContext> rendering)
        {
            this.Rendering = rendering;
        }

        public Action<IRenderContext> Rendering
        { get; private set; }

        public override void Render(IRenderContext rc)
        {
            base.Render(rc);
            this.Rendering(rc);
        }

        public override OxyRect GetClippingRect() => OxyRect.Everything;
    }
}
