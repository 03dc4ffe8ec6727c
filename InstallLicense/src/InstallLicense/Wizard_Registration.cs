/*
 * Three registration wizard pages: name and address, profession and disciplines, and other
 * products used. Each list page keeps a dictionary from display text to a numeric id. Its controls
 * are filled with the keys of that dictionary, and the getters look the chosen text up in the same
 * dictionary to get the id back. A choice that is not in the dictionary gives 0 for a single value
 * or is skipped in an array. Callers read the results through GetSelectedCountryId,
 * GetSelectedProfession and the two GetSelectedItems methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace InstallLicense
{
    #region Panel Registration1

    /// <summary>
    /// Wizard page that asks for the user's name, address and telephone. Callers read the text
    /// boxes directly and the country as its numeric GeoId through GetSelectedCountryId.
    /// </summary>
    public class ValidationPanel_Registration1 : ValidationPanel_Base
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelNamePhonetic;
        private System.Windows.Forms.Label labelOrganization;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.Label labelCity;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.Label labelZip;
        private System.Windows.Forms.Label labelCountry;
        private System.Windows.Forms.Label labelPhone;
        private System.Windows.Forms.Label labelFax;
        public System.Windows.Forms.TextBox textName;
        public System.Windows.Forms.TextBox textNamePhonetic;
        public System.Windows.Forms.TextBox textOrganization;
        public System.Windows.Forms.TextBox textAddress1;
        public System.Windows.Forms.TextBox textAddress2;
        public System.Windows.Forms.TextBox textCity;
        public System.Windows.Forms.TextBox textState;
        public System.Windows.Forms.TextBox textZip;
        public System.Windows.Forms.TextBox textZip2;
        public System.Windows.Forms.TextBox textPhone;
        public System.Windows.Forms.TextBox textFax;
        /// <summary>
        /// The DropDownList style means the text is either one of the listed country names or
        /// empty, which GetSelectedCountryId relies on.
        /// </summary>
        private System.Windows.Forms.ComboBox comboCountries;

        /// <summary>
        /// Country name to its GeoId, as the framework's RegionInfo knows them. GeoIds are never 0,
        /// so 0 stands for no country.
        /// </summary>
        System.Collections.Generic.Dictionary<string, int> m_countries = new Dictionary<string, int>();

        public ValidationPanel_Registration1(ValidationWizard parentWizard)
            : base(parentWizard)
        {
            // InitializeComponent must run first so that comboCountries exists before items are
            // added.
            InitializeComponent();
            // Many specific cultures share one region, for example several languages for the same
            // country. The indexer assignment keeps one entry per English name, with the last
            // culture's GeoId winning, where Add would throw on the duplicate.
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                var region = new RegionInfo(culture.Name);
                m_countries[region.EnglishName] = region.GeoId;
            }
            var countryKeys = new List<string>();
            countryKeys.AddRange(m_countries.Keys);
            // Sorting gives an alphabetical drop-down regardless of the order in which cultures
            // are enumerated.
            countryKeys.Sort();
            comboCountries.Items.AddRange(countryKeys.ToArray());

            PanelShown = ThisPanelShown;
        }

        private void ThisPanelShown()
        {
            textName.Focus();
        }

        /// <summary>
        /// Returns the GeoId of the chosen country, or 0 when none is chosen.
        /// </summary>
        public int GetSelectedCountryId()
        {
            // With nothing chosen, the text is empty, no key matches, and the result is 0.
            if (m_countries.ContainsKey(comboCountries.Text))
                return m_countries[comboCountries.Text];
            return 0;
        }

        private void ValidationPanel_Registration1_Load(object sender, EventArgs e)
        {
            Rhino.UI.Localization.LocalizeForm(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ValidationPanel_Registration1));
            this.labelName = new Label();
            this.labelNamePhonetic = new Label();
            this.labelOrganization = new Label();
            this.labelAddress = new Label();
            this.labelCity = new Label();
            this.labelState = new Label();
            this.labelZip = new Label();
            this.labelCountry = new Label();
            this.labelPhone = new Label();
            this.labelFax = new Label();
            this.textName = new TextBox();
            this.textNamePhonetic = new TextBox();
            this.textOrganization = new TextBox();
            this.textAddress1 = new TextBox();
            this.textAddress2 = new TextBox();
            this.textCity = new TextBox();
            this.textState = new TextBox();
            this.textZip = new TextBox();
            this.textZip2 = new TextBox();
            this.textPhone = new TextBox();
            this.textFax = new TextBox();
            this.comboCountries = new ComboBox();
            this.SuspendLayout();
            // 
            // labels
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            resources.ApplyResources(this.labelNamePhonetic, "labelNamePhonetic");
            this.labelNamePhonetic.Name = "labelNamePhonetic";
            resources.ApplyResources(this.labelOrganization, "labelOrganization");
            this.labelOrganization.Name = "labelOrganization";
            resources.ApplyResources(this.labelAddress, "labelAddress");
            this.labelAddress.Name = "labelAddress";
            resources.ApplyResources(this.labelCity, "labelCity");
            this.labelCity.Name = "labelCity";
            resources.ApplyResources(this.labelState, "labelState");
            this.labelState.Name = "labelState";
            resources.ApplyResources(this.labelZip, "labelZip");
            this.labelZip.Name = "labelZip";
            resources.ApplyResources(this.labelCountry, "labelCountry");
            this.labelCountry.Name = "labelCountry";
            resources.ApplyResources(this.labelPhone, "labelPhone");
            this.labelPhone.Name = "labelPhone";
            resources.ApplyResources(this.labelFax, "labelFax");
            this.labelFax.Name = "labelFax";
            // 
            // text boxes
            // 
            resources.ApplyResources(this.textName, "textName");
            this.textName.Name = "textName";
            resources.ApplyResources(this.textNamePhonetic, "textNamePhonetic");
            this.textNamePhonetic.Name = "textNamePhonetic";
            resources.ApplyResources(this.textOrganization, "textOrganization");
            this.textOrganization.Name = "textOrganization";
            resources.ApplyResources(this.textAddress1, "textAddress1");
            this.textAddress1.Name = "textAddress1";
            resources.ApplyResources(this.textAddress2, "textAddress2");
            this.textAddress2.Name = "textAddress2";
            resources.ApplyResources(this.textCity, "textCity");
            this.textCity.Name = "textCity";
            resources.ApplyResources(this.textState, "textState");
            this.textState.Name = "textState";
            resources.ApplyResources(this.textZip, "textZip");
            this.textZip.Name = "textZip";
            resources.ApplyResources(this.textZip2, "textZip2");
            this.textZip2.Name = "textZip2";
            resources.ApplyResources(this.textPhone, "textPhone");
            this.textPhone.Name = "textPhone";
            resources.ApplyResources(this.textFax, "textFax");
            this.textFax.Name = "textFax";
            // 
            // comboCountries
            // 
            this.comboCountries.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.comboCountries.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.comboCountries.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboCountries.FormattingEnabled = true;
            resources.ApplyResources(this.comboCountries, "comboCountries");
            this.comboCountries.Name = "comboCountries";
            // 
            // ValidationPanel_Registration1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelNamePhonetic);
            this.Controls.Add(this.textNamePhonetic);
            this.Controls.Add(this.labelOrganization);
            this.Controls.Add(this.textOrganization);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.textAddress1);
            this.Controls.Add(this.textAddress2);
            this.Controls.Add(this.labelCity);
            this.Controls.Add(this.textCity);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.textState);
            this.Controls.Add(this.labelZip);
            this.Controls.Add(this.textZip);
            this.Controls.Add(this.textZip2);
            this.Controls.Add(this.labelCountry);
            this.Controls.Add(this.comboCountries);
            this.Controls.Add(this.labelPhone);
            this.Controls.Add(this.textPhone);
            this.Controls.Add(this.labelFax);
            this.Controls.Add(this.textFax);
            this.Name = "ValidationPanel_Registration1";
            this.Load += new EventHandler(this.ValidationPanel_Registration1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    #endregion

    #region Panel Registration2

    public class ValidationPanel_Registration2 : ValidationPanel_Base
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ComboBox comboProfessions;

        /// <summary>
        /// Keys are localized when the field is initialized, so the checkbox captions and the
        /// lookup keys come from the same calls and match in GetSelectedItems. Ids do not follow
        /// display order; for example, Industrial Design maps to 1 and Dental to 25. If two
        /// localized strings came out equal, this collection initializer would throw, because it
        /// adds entries with Add.
        /// </summary>
        System.Collections.Generic.Dictionary<string, int> m_disciplines = new Dictionary<string, int>
        {
            { Rhino.UI.Localization.LocalizeString("Aircraft/Aerospace", 74), 23},
            { Rhino.UI.Localization.LocalizeString("Architectural Design", 75), 12},
            { Rhino.UI.Localization.LocalizeString("Art/Sculpture",76), 22},
            { Rhino.UI.Localization.LocalizeString("Automotive/Transportation Design",77), 21},
            { Rhino.UI.Localization.LocalizeString("CAM/Manufacturing", 78), 11},
            { Rhino.UI.Localization.LocalizeString("Civil Engineering", 79), 24},
            { Rhino.UI.Localization.LocalizeString("Dental", 80), 25},
            { Rhino.UI.Localization.LocalizeString("Exhibit/Display Design", 81), 14},
            { Rhino.UI.Localization.LocalizeString("FEA, CFD, Analysis", 82), 8},
            { Rhino.UI.Localization.LocalizeString("Footwear Design", 83), 4},
            { Rhino.UI.Localization.LocalizeString("Furniture Design", 84), 20},
            { Rhino.UI.Localization.LocalizeString("Games Design", 85), 18},
            { Rhino.UI.Localization.LocalizeString("Graphics/Web Design", 86), 17},
            { Rhino.UI.Localization.LocalizeString("Industrial Design", 87), 1},
            { Rhino.UI.Localization.LocalizeString("Jewelry Design", 88), 3},
            { Rhino.UI.Localization.LocalizeString("Marine Design", 89), 2},
            { Rhino.UI.Localization.LocalizeString("Mechanical Design", 90), 7},
            { Rhino.UI.Localization.LocalizeString("Mold Design", 91), 9},
            { Rhino.UI.Localization.LocalizeString("Multimedia", 92), 15},
            { Rhino.UI.Localization.LocalizeString("Rapid Prototyping", 93), 5},
            { Rhino.UI.Localization.LocalizeString("Rendering/Animation", 94), 16},
            { Rhino.UI.Localization.LocalizeString("Reverse Engineering", 95), 6},
            { Rhino.UI.Localization.LocalizeString("Theater/Set Design", 96), 13},
            { Rhino.UI.Localization.LocalizeString("Tool and Die Design", 97), 10},
        };

       
        /// <summary>
        /// Ids 1 to 8 follow the listed order; 0 is left free to mean no profession.
        /// </summary>
        System.Collections.Generic.Dictionary<string, int> m_professions = new Dictionary<string, int>
        {
            { Rhino.UI.Localization.LocalizeString("Commercial", 64), 1},
            { Rhino.UI.Localization.LocalizeString("Educator", 65), 2},
            { Rhino.UI.Localization.LocalizeString("Student", 66), 3},
            { Rhino.UI.Localization.LocalizeString("Reseller", 67), 4},
            { Rhino.UI.Localization.LocalizeString("Software Developer", 68), 5},
            { Rhino.UI.Localization.LocalizeString("Hobbyist", 69), 6},
            { Rhino.UI.Localization.LocalizeString("Government/Military", 70), 7},
            { Rhino.UI.Localization.LocalizeString("Other", 71), 8},
        };

        public ValidationPanel_Registration2(ValidationWizard parentWizard)
            : base(parentWizard)
        {
            // Designer controls must exist before the combo and the flow panel are filled.
            InitializeComponent();
            var disciplineKeys = new List<string>();
            disciplineKeys.AddRange(m_disciplines.Keys);
            disciplineKeys.Sort();

            int profession_from_registry = 0;
            // If the registry value is missing or not a number, TryParse leaves 0, which matches
            // no profession, so the combo starts blank. A stored value of 3 preselects Student.
            int.TryParse(Program.GetRegistryString("profession"), out profession_from_registry);
            // Items are added in the dictionary's enumeration order, unlike the sorted discipline
            // and country lists.
            foreach( var key in m_professions.Keys.ToArray())
            {
                comboProfessions.Items.Add(key);
                if (m_professions[key] == profession_from_registry)
                    comboProfessions.Text = key;
            }

            // One check box per discipline, in sorted order. Zero margin and padding keep them
            // tightly packed in the flow panel.
            foreach (var item in disciplineKeys)
            {
                var checkbox = new CheckBox();
                checkbox.Text = item;
                checkbox.Margin = new Padding(0);
                checkbox.Padding = new Padding(0);
                checkbox.AutoSize = true;
                this.flowLayoutPanel1.Controls.Add(checkbox);
            }

            PanelShown = ThisPanelShown;
        }

        private void ThisPanelShown()
        {
            comboProfessions.Focus();
        }

        /// <summary>
        /// Gives 0 when nothing is selected or the text is not a known profession.
        /// </summary>
        public int GetSelectedProfession()
        {
            if (m_professions.ContainsKey(comboProfessions.Text))
                return m_professions[comboProfessions.Text];
            return 0;
        }

        /// <summary>
        /// Walks the flow panel in its control order, which is the sorted order the constructor
        /// added them in. Each checked box's caption is mapped back to its id, and other controls
        /// and unknown captions are skipped. With English captions, checking Dental and
        /// Art/Sculpture gives [22, 25]. The result is an empty array when nothing is checked.
        /// </summary>
        public int[] GetSelectedItems()
        {
            var rc = new List<int>();
            foreach (Control item in flowLayoutPanel1.Controls)
            {
                var checkbox = item as CheckBox;
                if (null != checkbox)
                {
                    if (checkbox.Checked)
                    {
                        if (m_disciplines.ContainsKey(checkbox.Text))
                            rc.Add(m_disciplines[checkbox.Text]);
                    }
                }
            }
            return rc.ToArray();
        }

        private void ValidationPanel_Registration2_Load(object sender, EventArgs e)
        {
            Rhino.UI.Localization.LocalizeForm(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// flowLayoutPanel1 goes in column 1, row 5 of the table and stays empty here; the
        /// constructor adds the discipline check boxes to it afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ValidationPanel_Registration2));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.comboProfessions = new ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.comboProfessions, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // comboProfessions
            // 
            this.comboProfessions.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.comboProfessions.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.comboProfessions.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboProfessions.FormattingEnabled = true;
            resources.ApplyResources(this.comboProfessions, "comboProfessions");
            this.comboProfessions.Name = "comboProfessions";
            // 
            // ValidationPanel_Registration2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ValidationPanel_Registration2";
            this.Load += new EventHandler(this.ValidationPanel_Registration2_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    #endregion

    #region Panel Registration3

    public class ValidationPanel_Registration3 : ValidationPanel_Base
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Same scheme as the discipline list: localized captions as keys, ids that do not follow
        /// display order, and an initializer that throws on a duplicate caption.
        /// </summary>
        System.Collections.Generic.Dictionary<string, int> m_products = new Dictionary<string, int>
        {
            { Rhino.UI.Localization.LocalizeString("3D Studio Max", 100), 15},
            { Rhino.UI.Localization.LocalizeString("AeroHydro", 101), 46},
            { Rhino.UI.Localization.LocalizeString("Alias Studio", 102), 3},
            { Rhino.UI.Localization.LocalizeString("Alibre", 103), 30},
            { Rhino.UI.Localization.LocalizeString("ALPHACAM", 104), 42},
            { Rhino.UI.Localization.LocalizeString("ArchiCAD", 105), 32},
            { Rhino.UI.Localization.LocalizeString("ArtCAM", 106), 44},
            { Rhino.UI.Localization.LocalizeString("AutoCAD or Clone", 107), 1},
            { Rhino.UI.Localization.LocalizeString("Autodesk Inventor", 108), 2},
            { Rhino.UI.Localization.LocalizeString("Autoship", 109), 47},
            { Rhino.UI.Localization.LocalizeString("Blender", 110), 35},
            { Rhino.UI.Localization.LocalizeString("BobCAD", 111), 43},
            { Rhino.UI.Localization.LocalizeString("Brazil", 112), 52},
            { Rhino.UI.Localization.LocalizeString("Bryce", 113), 21},
            { Rhino.UI.Localization.LocalizeString("CADKEY", 114), 31},
            { Rhino.UI.Localization.LocalizeString("CATIA", 115), 6},
            { Rhino.UI.Localization.LocalizeString("Cimatron", 116), 39},
            { Rhino.UI.Localization.LocalizeString("Cinema 4D", 117), 36},
            { Rhino.UI.Localization.LocalizeString("DelCAM", 118), 40},
            { Rhino.UI.Localization.LocalizeString("EdgeCAM", 119), 41},
            { Rhino.UI.Localization.LocalizeString("FastShip/FastYacht", 120), 50},
            { Rhino.UI.Localization.LocalizeString("Form-Z", 121), 17},
            { Rhino.UI.Localization.LocalizeString("Infini-3D", 122), 19},
            { Rhino.UI.Localization.LocalizeString("IntelliCad", 123), 29},
            { Rhino.UI.Localization.LocalizeString("JewelCAD", 124), 45},
            { Rhino.UI.Localization.LocalizeString("Lightwave", 125), 16},
            { Rhino.UI.Localization.LocalizeString("Mastercam", 126), 12},
            { Rhino.UI.Localization.LocalizeString("Maxsurf", 127), 48},
            { Rhino.UI.Localization.LocalizeString("Maya", 128), 14},
            { Rhino.UI.Localization.LocalizeString("Mechanical Desktop", 129), 25},
            { Rhino.UI.Localization.LocalizeString("Microstation", 130), 26},
            { Rhino.UI.Localization.LocalizeString("Poser", 131), 37},
            { Rhino.UI.Localization.LocalizeString("Pro/E", 132), 8},
            { Rhino.UI.Localization.LocalizeString("Revit", 133), 34},
            { Rhino.UI.Localization.LocalizeString("RhinoCAM", 134), 38},
            { Rhino.UI.Localization.LocalizeString("SDRC IDEAS", 135), 9},
            { Rhino.UI.Localization.LocalizeString("ShipConstructor", 136), 49},
            { Rhino.UI.Localization.LocalizeString("Sketchup", 137), 33},
            { Rhino.UI.Localization.LocalizeString("Softimage", 138), 18},
            { Rhino.UI.Localization.LocalizeString("Solid Edge", 139), 4},
            { Rhino.UI.Localization.LocalizeString("SolidWorks", 140), 5},
            { Rhino.UI.Localization.LocalizeString("SurfCAM", 141), 13},
            { Rhino.UI.Localization.LocalizeString("TrueSpace", 142), 20},
            { Rhino.UI.Localization.LocalizeString("TurboCAD", 143), 27},
            { Rhino.UI.Localization.LocalizeString("Unigraphics", 144), 7},
            { Rhino.UI.Localization.LocalizeString("VectorWorks", 145), 28},
            { Rhino.UI.Localization.LocalizeString("Vellum", 146), 22},
            { Rhino.UI.Localization.LocalizeString("VRay", 147), 51},
        };

        public ValidationPanel_Registration3(ValidationWizard parentWizard)
            : base(parentWizard)
        {
            // Unlike the other two pages, this one sets no PanelShown handler, so no control is
            // focused when it is shown.
            InitializeComponent();
            var productKeys = new List<string>();
            productKeys.AddRange(m_products.Keys);
            productKeys.Sort();

            // Check boxes are added in sorted caption order, which is also the order
            // GetSelectedItems reports ids in.
            foreach (var product in productKeys)
            {
                var checkbox = new CheckBox();
                checkbox.Text = product;
                checkbox.Margin = new Padding(0);
                checkbox.Padding = new Padding(0);
                checkbox.AutoSize = true;
                this.flowLayoutPanel1.Controls.Add(checkbox);
            }
        }

        /// <summary>
        /// Same walk as in Registration2. With English captions, checking Blender and Alias Studio
        /// gives [3, 35], because Alias Studio sorts first. An empty array means nothing was
        /// checked.
        /// </summary>
        public int[] GetSelectedItems()
        {
            var rc = new List<int>();
            foreach (Control item in flowLayoutPanel1.Controls)
            {
                var checkbox = item as CheckBox;
                if( null!=checkbox)
                {
                    if (checkbox.Checked)
                    {
                        if (m_products.ContainsKey(checkbox.Text))
                            rc.Add(m_products[checkbox.Text]);
                    }
                }
            }
            return rc.ToArray();
        }

        private void ValidationPanel_Registration3_Load(object sender, EventArgs e)
        {
            Rhino.UI.Localization.LocalizeForm(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The product check boxes are added to flowLayoutPanel1 by the constructor after this
        /// runs; here the panel is only placed in column 1, row 5 of the table.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ValidationPanel_Registration3));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // ValidationPanel_Registration3
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ValidationPanel_Registration3";
            this.Load += new EventHandler(this.ValidationPanel_Registration3_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
    #endregion
}
