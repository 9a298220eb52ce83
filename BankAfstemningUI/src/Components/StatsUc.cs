/*
 * Statistics panel that lays out up to five graphs side by side inside a card group, each fed by
 * one query on a shared Statistics object. The host first calls UpdateData, which only awaits the
 * object's Update and touches no controls. It then calls ShowData on the UI thread to rebuild the
 * graphs. The header refresh button repeats both steps by itself. Each graph's column and colour
 * palette come from its slot number, and its vertical offset from the group's caption height. A
 * progress indicator, kept centred on resize, is visible between StartWait and StopWait.
 */
using BankAfstemning.Models;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Properties;
using DevExpress.Utils.Drawing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BankAfstemningUI.Components
{
    public partial class StatsUc : UserControl
    {
        /// <summary>
        /// Links a graph slot number to a preferred palette name and base colour index.
        /// </summary>
        private class PaletteMap
        {
            public int No { get; set; }
            public string Name { get; set; }
            public int BaseColorNo { get; set; }
        }

        /// <summary>
        /// Caption height used as the graphs' vertical offset; it stays 20 until ShowData measures
        /// it.
        /// </summary>
        private int _topPosition = 20;
        private readonly List<PaletteMap> _paletteMapping = new List<PaletteMap>
        {
            { new PaletteMap() { No = 0, Name = "Blue Green", BaseColorNo = 1} },
            { new PaletteMap() { No = 1, Name = "Terracotta Pie", BaseColorNo = 9} },
            { new PaletteMap() { No = 2, Name = "Module", BaseColorNo = 6} },
            { new PaletteMap() { No = 3, Name = "Concourse", BaseColorNo = 2} },
            { new PaletteMap() { No = 4, Name = "Concourse", BaseColorNo = 6} }
        };

        private Statistics _statistics;

        public StatsUc()
        {
            InitializeComponent();

            if (IsInDesignMode)
                return;

            progressHandler1.Visible = false;
        }
        protected bool IsInDesignMode
        {
            get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// Touches no controls, which is what lets StartPageUc run it on a worker thread.
        /// </summary>
        public async Task UpdateData(Statistics statistics)
        {
            _statistics = statistics;

            await RefreshData();
        }

        public void StartWait()
        {
            progressHandler1.Visible = true;
        }

        public void StopWait()
        {
            progressHandler1.Visible = false;
        }

        public void ShowData()
        {
            // Removes the previous graphs so that repeated refreshes do not stack controls.
            messagesgc.Controls.Clear();
            _topPosition = GetTopPos();

            // The slot numbers fix each graph's column and palette, so a skipped graph leaves its
            // column empty and does not shift the others.
            HandleAfstemte(0);
            HandleAutoAfstemte(1);
            HandleBankfordeling(2);
            HandleMappede(3);
            HandleMappedeMonth(4);
        }

        private void HandleMappedeMonth(int no)
        {
            var md = _statistics.GetMappedeMonth();
            AddGraph(no, Resources.StatsUc_HandleMappedeMonth_Månedsfordeling, md);
        }

        private void HandleMappede(int no)
        {
            var md = _statistics.GetMappede();
            AddGraph(no, Resources.StatsUc_HandleMappede_Ugefordeling, md);
        }

        private void HandleBankfordeling(int no)
        {
            var md = _statistics.GetBankfordeling();
            AddGraph(no, Resources.StatsUc_HandleBankfordeling_Banker, md);
        }

        private void HandleAutoAfstemte(int no)
        {
            var md = _statistics.GetAutoMappede();
            AddGraph(no, Resources.StatsUc_HandleAutoAfstemte_Autoafstemte, md);
        }

        private void HandleAfstemte(int no)
        {
            var md = _statistics.GetAfstemte();
            AddGraph(no, Resources.StatsUc_HandleAfstemte_Afstemte, md);
        }

        /// <summary>
        /// Uses the mapped palette only when the graph offers a palette by that name. Otherwise,
        /// and for an unmapped slot, it falls back to the graph's palette at index no with base
        /// colour 0. That fallback requires the palette list to have more than no entries.
        /// </summary>
        private PaletteMap GetPaletteName(AccountGraphUc acc, int no)
        {
            var paletteList = acc.GetPalettes().ToList();

            var pMap = _paletteMapping.Find(n => n.No == no);
            if (pMap == null)
                return new PaletteMap { No = no, Name = paletteList[no], BaseColorNo = 0 };

            if (paletteList.Contains(pMap.Name))
                return pMap;

            return new PaletteMap { No = no, Name = paletteList[no], BaseColorNo = 0 };
        }

        private void AddGraph(int no, string navn, GraphDataInfo datainfo)
        {
            // A null info object or null data means no graph for this slot.
            if (datainfo?.Data == null)
                return;

            var grph = new AccountGraphUc
            {
                Top = _topPosition + 20,
                Title = datainfo.Title,
                Subtitle = datainfo.Subtitle,
                Navn = navn,
            };

            // Columns sit one graph width plus a 20-pixel gap apart, starting 20 pixels in. With a
            // width of 300, slot 2 lands at (300 + 20) * 2 + 20 = 660.
            int basePos = (grph.Width + 20) * no + 20;
            grph.Left = basePos;
            grph.Data = datainfo.Data;
            grph.Help = datainfo.Help;
            messagesgc.Controls.Add(grph);

            var pName = GetPaletteName(grph, no);
            grph.SetPalette(pName.Name, pName.BaseColorNo);
        }

        private int GetTopPos()
        {
            var tpe = typeof(DevExpress.XtraEditors.PanelControl);
            // Reads the caption bounds from the PanelControl's non-public viewInfo field by
            // reflection. If the field is absent or holds another type, 20 is used instead.
            var ret = tpe.GetField("viewInfo", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(messagesgc) as GroupObjectInfoArgs;
            if (ret != null) return ret.CaptionBounds.Height;
            return 20;
        }

        private async Task RefreshData()
        {
            await _statistics.Update();
        }

        private async void messagesgc_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            // tag == 1 -----> update button
            if (Convert.ToInt32(e.Button.Properties.Tag) == 1)
            {
                // Only the button tagged 1 refreshes. Convert.ToInt32 turns a null tag into 0, so
                // untagged buttons do nothing.
                StartWait();
                try
                {
                    await _statistics.Update();

                    ShowData();
                }
                finally
                {
                    // Runs even when Update or ShowData throws, so the indicator never stays
                    // visible.
                    StopWait();
                }
            }
        }

        private void SetProgressPosition()
        {
            // Centres the indicator: with a 400 by 200 client area and a 100 by 40 indicator, it
            // sits at left 150, top 80.
            progressHandler1.Left = ( this.ClientSize.Width / 2 ) - ( progressHandler1.Width / 2 );
            progressHandler1.Top = ( this.ClientSize.Height / 2 ) - ( progressHandler1.Height / 2 );
        }

        private void StatsUc_Resize(object sender, EventArgs e)
        {
            // Resize also fires in the designer, where positioning is skipped.
            if (IsInDesignMode)
                return;
            SetProgressPosition();
        }
    }
}
