/*
 * Customises DevExpress bar static items. The item subclass makes the bar create its own link type
 * and adds a plain text property without change notification. The link control subclass removes
 * the margin around its content.
 */
using DevExpress.Xpf.Bars;
using System;

namespace Bridge
{
    public class MyBarStaticItem : BarStaticItem
    {
        protected override Type GetLinkType()
        {
            return typeof(MyBarStaticItemLink);
        }

        public string TextBlockText { get; set; }
    }

    public class MyBarStaticItemLink : BarStaticItemLink
    {
        public MyBarStaticItemLink()
        {
        }
    }

    public class MyBarStaticItemLinkControl : BarStaticItemLinkControl
    {
        public MyBarStaticItemLinkControl()
        {
        }

        public MyBarStaticItemLinkControl(BarStaticItemLink link) : base(link)
        {
        }

        protected override void UpdateLayoutPanelShowGlyph()
        {
            // LayoutPanel does not exist until the template is applied, so there is nothing to
            // update before then.
            if (LayoutPanel == null) return;
            LayoutPanel.CommonContentMargin = new System.Windows.Thickness(0);
            UpdateLayoutPanelActualGlyph();
        }
    }
}
