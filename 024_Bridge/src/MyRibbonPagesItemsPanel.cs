/*
 * Ribbon page panel that arranges every page's group control at the same origin and shows only the
 * selected page; other pages are hidden by opacity and hit testing but stay in layout.
 */
using DevExpress.Xpf.Ribbon;
using System;
using System.Windows;

namespace Bridge
{
    public class MyRibbonPagesItemsPanel : RibbonPagesItemsPanel
    {
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in Children)
            {
                RibbonPageGroupsControl element = child as RibbonPageGroupsControl;
                if (element.Page.IsSelected)
                {
                    child.Opacity = 1;
                    child.IsHitTestVisible = true;
                }
                else
                {
                    child.Opacity = 0;
                    child.IsHitTestVisible = false;
                }

                // Width is the larger of the desired and available widths, so a desired 900
                // against a final 700 arranges at 900.
                child.Arrange(new Rect(0, 0, Math.Max(child.DesiredSize.Width, finalSize.Width), finalSize.Height));
            }
            return finalSize;
        }
    }
}
