// Stand-in for LemonUI (SHVDN3): menus drawn as text lines, driven by the game's menu controls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA;
using LemonUI.Elements;
using LemonUI.Menus;

namespace LemonUI
{
    public class ObjectPool
    {
        List<NativeMenu> menus = new List<NativeMenu>();

        /// <summary>
        /// A menu shown during the frame is drawn at its end, as the game draws the screen.
        /// </summary>
        public ObjectPool()
        {
            GameState.FrameEnded += () => menus.ForEach(menu => menu.Draw());
        }

        public void Add(NativeMenu menu)
        {
            menus.Add(menu);
        }

        /// <summary>
        /// Each visible menu takes this frame's controls, then is drawn when what it shows has
        /// changed.
        /// </summary>
        public void Process()
        {
            foreach (NativeMenu menu in menus)
            {
                menu.Process();
            }
        }
    }
}

namespace LemonUI.Elements
{
    public class ScaledTexture
    {
        public Color Color { get; set; }

        /// <summary>
        /// The dictionary and texture names are dropped in this stub, while LemonUI keeps them to
        /// draw the sprite.
        /// </summary>
        public ScaledTexture(string dictionary, string texture) { }
    }

    public class ScaledText
    {
        public Color Color { get; set; }
    }
}

namespace LemonUI.Menus
{
    public class NativeMenu
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public ScaledTexture Banner { get; } = new ScaledTexture("", "");
        public ScaledText BannerText { get; } = new ScaledText();
        public List<NativeItem> Items { get; } = new List<NativeItem>();
        public int SelectedIndex { get; set; }
        bool visible;
        int shownFrame;
        string drawn;

        public NativeMenu(string title, string subtitle)
        {
            Title = title;
            Subtitle = subtitle;
        }

        public bool Visible
        {
            get => visible;
            set
            {
                if (value && !visible)
                {
                    shownFrame = GameState.FrameCount;
                }
                visible = value;
            }
        }

        public void Add(NativeItem item)
        {
            Items.Add(item);
        }

        internal void Process()
        {
            if (visible && shownFrame != GameState.FrameCount && Items.Count > 0)
            {
                SelectedIndex = Math.Min(SelectedIndex, Items.Count - 1);
                if (Game.IsControlJustPressed(GTA.Control.FrontendUp))
                {
                    SelectedIndex = (SelectedIndex + Items.Count - 1) % Items.Count;
                }
                if (Game.IsControlJustPressed(GTA.Control.FrontendDown))
                {
                    SelectedIndex = (SelectedIndex + 1) % Items.Count;
                }
                if (Game.IsControlJustPressed(GTA.Control.FrontendAccept))
                {
                    Items[SelectedIndex].Activate(this);
                }
                if (Game.IsControlJustPressed(GTA.Control.FrontendCancel))
                {
                    Visible = false;
                }
            }
            Draw();
        }

        internal void Draw()
        {
            // Only the title, subtitle and item titles are printed; banners, colours and item
            // descriptions, which LemonUI draws, are not shown.
            string text = "[menu] " + Title + " / " + Subtitle + (visible ? "" : " closed") + Environment.NewLine;
            for (int i = 0; i < Items.Count && visible; i++)
            {
                text += "[menu] " + (i == SelectedIndex ? " > " : "   ") + Items[i] + Environment.NewLine;
            }
            if (text != drawn && (visible || drawn != null))
            {
                Console.Write(text);
            }
            drawn = visible || drawn != null ? text : null;
        }
    }

    public class NativeItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public ScaledTexture RightBadge { get; set; }
        public event EventHandler Activated;

        public NativeItem(string title, string description = "")
        {
            Title = title;
            Description = description;
        }

        internal virtual void Activate(NativeMenu menu)
        {
            Activated?.Invoke(menu, EventArgs.Empty);
        }

        public override string ToString() => Title;
    }

    public class NativeCheckboxItem : NativeItem
    {
        bool isChecked;
        public event EventHandler CheckboxChanged;

        public NativeCheckboxItem(string title, bool check) : this(title, "", check) { }

        public NativeCheckboxItem(string title, string description, bool check) : base(title, description)
        {
            isChecked = check;
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (value != isChecked)
                {
                    isChecked = value;
                    CheckboxChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        internal override void Activate(NativeMenu menu)
        {
            Checked = !Checked;
            base.Activate(menu);
        }

        public override string ToString() => (Checked ? "[x] " : "[ ] ") + Title;
    }

    public class NativeListItem<T> : NativeItem
    {
        /// <summary>
        /// This stub holds no values to choose from, unlike LemonUI's list item.
        /// </summary>
        public NativeListItem(string title) : base(title) { }
    }
}
