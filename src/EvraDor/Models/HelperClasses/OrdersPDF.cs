/*
 * Renders one sales order as a MigraDoc document. start prepares the colors, then CreateDocument
 * sets the document info and styles, and CreatePage fills a single section by calling the builder
 * methods in a fixed order. The builders share state through fields: ORDER_ITEMS_HEADER creates
 * TABLE_OrderItems and ORDER_ITEMS_ITEMS fills it. ORDER_ITEMS_ITEMS also sets the three totals
 * that ORDER_SUMMARY prints. Order lines are read from the lines collection in DI.VM_ORS and
 * selected by the order's GlobalId. A reward order, or one whose Note is "darek", gets a
 * one-column item list with no prices, no delivery method, no summary and no closing note.
 */
using EvraDor.Synchronizator.Models;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvraDor.Models.HelperClasses
{
    /// <summary>
    /// Builds the PDF document of a sales order.
    /// </summary>
    public class OrdersPDF
    {
        /// <summary>
        /// The document.
        /// </summary>
        private Document document;

        /// <summary>
        /// The order items table.
        /// </summary>
        private Table TABLE_OrderItems;

        /// <summary>
        /// Border color shared by the items and summary tables. Like the two colors below it, it is
        /// set only in start, so calling CreateDocument on its own leaves these at their default
        /// values.
        /// </summary>
        private Color TableBorder;
        private Color COLOR_GREEN;
        private Color COLOR_WHITE;

        /// <summary>
        /// Totals printed by ORDER_SUMMARY. ORDER_ITEMS_ITEMS assigns them, so it must run before
        /// the summary is built.
        /// </summary>
        private decimal totalExtendedPrice;
        private decimal totalExtendedPriceVat;
        private decimal totaldph;

        /// <summary>
        /// Entry point. The colors are created here because PAGE_FOOTER and the table builders read
        /// them; the whole document is then built and returned.
        /// </summary>
        public Document start(eis_salesorder order)
        {
            var gb = System.Drawing.ColorTranslator.FromHtml("#20BC19");
            var gba = System.Drawing.ColorTranslator.FromHtml("#FFFFFF");

            // The green is built with an explicit alpha of 255, which makes it fully opaque. The
            // white and the border gray use the three-component constructor.
            COLOR_GREEN = new Color(255, gb.R, gb.G, gb.B);
            COLOR_WHITE = new Color(gba.R, gba.G, gba.B);

            var tb = System.Drawing.ColorTranslator.FromHtml("#969696");

            TableBorder = new Color(tb.R, tb.G, tb.B);

            return CreateDocument(order);
        }

        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <returns>A Document.</returns>
        public Document CreateDocument(eis_salesorder order)
        {
            // Create a new MigraDoc document.
            this.document = new Document();
            
            // The PDF properties carry the voucher number in the title and the order's Name as
            // author.
            this.document.Info.Title = "Objednávka " + order.VoucherNr;
            this.document.Info.Subject = "";
            this.document.Info.Author = order.Name;

            this.DefineStyles();
            this.CreatePage(order);

            return this.document;
        }

        /// <summary>
        /// Defines the styles.
        /// </summary>
        private void DefineStyles()
        {
            // Get the predefined style Normal.
            Style style = this.document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = "Verdana";

            style = this.document.Styles["Header"];

            style = this.document.Styles["Footer"];

            // New styles derive from Normal, so they inherit Verdana unless they set their own
            // font; the later Times New Roman assignment is the one that takes effect.
            style = this.document.Styles.AddStyle("Table", "Normal");
            style.Font.Name = "Verdana";
            style.Font.Name = "Times New Roman";
            style.Font.Size = 9;

            style = this.document.Styles.AddStyle("Reference", "Normal");
            style.ParagraphFormat.SpaceBefore = "5mm";
            style.ParagraphFormat.SpaceAfter = "5mm";
            // The right-aligned tab stop at 16 cm makes text that follows a tab end flush at that
            // position.
            style.ParagraphFormat.TabStops.AddTabStop("16cm", TabAlignment.Right);
        }
        /// <summary>
        /// Closing note placed under the summary. CreatePage adds it only for orders that are not
        /// gifts. It is 8 pt, with a quarter centimeter above it and 10 points below.
        /// </summary>
        private void DOCUMENT_FOOTER(Section section)
        {
            var poznamka = section.AddParagraph();
            poznamka.Format.Font.Size = 8;

            poznamka.AddText("U produktů ve speciální slevě není možné jejich vrácení nebo výměna za novější exspirace.");
            poznamka.Format.Alignment = ParagraphAlignment.Left;
            poznamka.AddSpace(1);
            poznamka.Format.SpaceBefore = Unit.FromCentimeter(0.25);
            poznamka.Format.SpaceAfter = 10;
        }
        void PAGE_FOOTER(Section section)
        {
            // SPODEK
            section.PageSetup.BottomMargin = Unit.FromCentimeter(3);

            // Three columns of 2, 15 and 2 cm. The empty left column balances the right one, so
            // the contact block in the middle column sits centered.
            Table table = section.Footers.Primary.AddTable();

            table.AddColumn("2cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("15cm").Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn("2cm").Format.Alignment = ParagraphAlignment.Center;

            Row row = table.AddRow();

            // The middle cell stacks four paragraphs: the supplier name in bold green, the
            // address, the registration numbers, and the phone followed by the web address in
            // bold. Name, address and web are read from the contacts singleton each time the
            // document is built.
            Paragraph paragraph = row.Cells[1].AddParagraph();
            paragraph.AddText(EvraDor.DI.DI.VM_APP_CONTACTS_SINGLETON.DOD_Nazev);
            paragraph.Format.Font.Color = COLOR_GREEN;
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            paragraph.Format.Font.Bold = true;
            paragraph.Format.Font.Size = 12;

            Paragraph paragraph1 = row.Cells[1].AddParagraph();
            paragraph1.AddText(EvraDor.DI.DI.VM_APP_CONTACTS_SINGLETON.DOD_Adresa);
            paragraph1.Format.Alignment = ParagraphAlignment.Center;
            Paragraph paragraph2 = row.Cells[1].AddParagraph();
            paragraph2.AddText("IČO 12345678   DIČ CZ12345678");
            paragraph2.Format.Alignment = ParagraphAlignment.Center;
            Paragraph paragraph3 = row.Cells[1].AddParagraph();
            paragraph3.AddText("tel.: 000 000 000   ");
            paragraph3.AddFormattedText(EvraDor.DI.DI.VM_APP_CONTACTS_SINGLETON.DOD_Web, TextFormat.Bold);
            paragraph3.Format.Alignment = ParagraphAlignment.Center;
            // Three empty paragraphs push the page number down so it lines up with the fourth
            // line, the phone line, of the middle cell.
            row.Cells[2].AddParagraph();
            row.Cells[2].AddParagraph();
            row.Cells[2].AddParagraph();
            Paragraph paragraphPages = row.Cells[2].AddParagraph();
            paragraphPages.Format.Alignment = ParagraphAlignment.Right;

            // The page and total-page fields are resolved when the document is rendered, giving
            // text such as "2/3".
            paragraphPages.AddPageField();
            paragraphPages.AddText("/");
            paragraphPages.AddNumPagesField();
        }

        void PAGE_HEADER(Section section)
        {
            // The header image comes from an application resource named by this prefix joined with
            // a constant. The result of the second helper call is passed to AddImage as the image
            // name.
            var base64 = EvraDor.G.U.LoadImage("EvraDor.AppData." + OS_LandaTor_Dalteto.G.C.DATAID_IMG_PRO_PDF_OBJEDNAVKY);
            var filename = EvraDor.G.U.MigraDocFilenameFromByteArray(base64);


            Image image = section.Headers.Primary.AddImage(filename);

            // A 5 cm top margin replaces the 1 cm set in CreatePage and reserves the space the
            // header image occupies. With WrapStyle.None the image itself does not move the body
            // text, so this margin is what keeps the body below it.
            section.PageSetup.TopMargin = Unit.FromCentimeter(5);

            // The image is 19 cm wide and its height follows its aspect ratio. It is centered
            // horizontally against the page and aligned vertically to the top of its header
            // paragraph.
            image.Width = "19cm";
            image.LockAspectRatio = true;
            image.RelativeVertical = RelativeVertical.Paragraph;
            image.RelativeHorizontal = RelativeHorizontal.Page;
            image.Top = ShapePosition.Top;
            image.Left = ShapePosition.Center;
            image.WrapFormat.Style = WrapStyle.None;
        }

        /// <summary>
        /// Adds a centered 16 pt bold title holding the voucher number, then a centered thank-you
        /// line with 15 points of space before the address block.
        /// </summary>
        void ORDER_HEADER(Section section, eis_salesorder order)
        {
            // NAZEV OBJEDNAVKY
            Paragraph paragraphTitle = section.AddParagraph();
            paragraphTitle.AddText("Objednávka č. " + order.VoucherNr);
            paragraphTitle.Format.Alignment = ParagraphAlignment.Center;
            paragraphTitle.Format.Font.Size = 16;
            paragraphTitle.Format.Font.Bold = true;

            Paragraph paragraphThanks = section.AddParagraph();


            paragraphThanks.Format.SpaceBefore = Unit.FromCentimeter(0.25);
            paragraphThanks.Format.Font.Size = 10;
            paragraphThanks.AddText("Děkujeme Vám za objednávku a zasíláme její přehled.");

            paragraphThanks.Format.Alignment = ParagraphAlignment.Center;
            paragraphThanks.Format.SpaceAfter = 15;
        }

        /// <summary>
        /// Adds a left-aligned 10 pt delivery block: a caption, the order's Name in bold, the
        /// street, then the zip code and city joined by one space. The block is the same whatever
        /// the value of bDarek.
        /// </summary>
        void ORDER_ADDRESS_DELIVERY(Section section, eis_salesorder order, bool bDarek)
        {
            Paragraph paragraphCaption = section.AddParagraph();
            paragraphCaption.Format.Font.Size = 10;
            paragraphCaption.Format.Font.Bold = true;
            paragraphCaption.AddText("Dodací adresa:");

            paragraphCaption.Format.Alignment = ParagraphAlignment.Left;

            // NAZEV SPOLECNOSTI
            Paragraph paragraphName = section.AddParagraph();
            paragraphName.Format.Font.Size = 10;
            paragraphName.Format.Font.Bold = true;
            paragraphName.AddText(order.Name);
            paragraphName.Format.Alignment = ParagraphAlignment.Left;

            // DODACI ULICE
            Paragraph paragraphStreet = section.AddParagraph();
            paragraphStreet.Format.Font.Size = 10;
            paragraphStreet.AddText(order.Street);
            paragraphStreet.Format.Alignment = ParagraphAlignment.Left;

            //DODACI MESTO
            Paragraph paragraphCity = section.AddParagraph();
            paragraphCity.Format.Font.Size = 10;
            paragraphCity.AddText(order.Zipcode + " " + order.City);
            paragraphCity.Format.Alignment = ParagraphAlignment.Left;
            paragraphCity.Format.SpaceAfter = 15;
        }

        /// <summary>
        /// Creates the shared items table and its heading row. ORDER_ITEMS_ITEMS adds rows to
        /// TABLE_OrderItems later, so this method must run first. Both methods must agree on
        /// bDarek, because the rows write to cells 1 to 4 only when five columns exist.
        /// </summary>
        void ORDER_ITEMS_HEADER(Section section, eis_salesorder order, bool bDarek)
        {
            // INFO O ZBOZI
            Paragraph paragraphCaption = section.AddParagraph();
            paragraphCaption.Format.Font.Size = 10;
            paragraphCaption.AddText("Přehled objednávky:");
            paragraphCaption.Format.Alignment = ParagraphAlignment.Left;
            paragraphCaption.Format.SpaceBefore = Unit.FromCentimeter(0.25);
            paragraphCaption.Format.Font.Bold = true;
            paragraphCaption.Format.SpaceAfter = Unit.FromCentimeter(0.25);

            TABLE_OrderItems = section.AddTable();
            TABLE_OrderItems.Format.Font.Size = 9;
            TABLE_OrderItems.Borders.Color = TableBorder;
            TABLE_OrderItems.Borders.Width = 0.25;
            TABLE_OrderItems.Borders.Left.Width = 0.5;
            TABLE_OrderItems.Borders.Right.Width = 0.5;
            TABLE_OrderItems.Rows.LeftIndent = Unit.FromCentimeter(0);

            if (!bDarek)
            {
                // The five columns add up to 11.8 + 1.2 + 2.5 + 1 + 2.5 = 19 cm. The gift layout
                // uses one 19 cm column, so both layouts fill the same width.
                TABLE_OrderItems.AddColumn("11.8cm").Format.Alignment = ParagraphAlignment.Left;
                TABLE_OrderItems.AddColumn("1.2cm").Format.Alignment = ParagraphAlignment.Center;
                TABLE_OrderItems.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Right;
                TABLE_OrderItems.AddColumn("1cm").Format.Alignment = ParagraphAlignment.Center;
                TABLE_OrderItems.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Right;
            }
            else
            {
                TABLE_OrderItems.AddColumn("19cm").Format.Alignment = ParagraphAlignment.Left;
            }
            // Create the header of the table
            Row row = TABLE_OrderItems.AddRow();
            // HeadingFormat repeats this row at the top of every page the table continues onto.
            row.HeadingFormat = true;
            row.Format.Alignment = ParagraphAlignment.Center;
            row.Format.Font.Bold = true;
            row.Format.Font.Color = COLOR_WHITE;
            row.Shading.Color = COLOR_GREEN;

            if (!bDarek)
            {
                row.Cells[0].AddParagraph("Název").Format.SpaceBefore = 5;
                row.Cells[1].AddParagraph("Sazba DPH");
                row.Cells[2].AddParagraph("Cena/ks bez DPH");
                row.Cells[3].AddParagraph("Ks").Format.SpaceBefore = 5;
                row.Cells[4].AddParagraph("Celkem s DPH");
            }
            else
            {
                row.Cells[0].AddParagraph("Název");
            }

            if (!bDarek)
            {
                // Draws a 0.75 pt box around the heading row. The column count passed here (5 or
                // 1) must match the columns created above.
                TABLE_OrderItems.SetEdge(0, 0, 5, 1, Edge.Box, BorderStyle.Single, 0.75, Color.Empty);
            }
            else
            {
                TABLE_OrderItems.SetEdge(0, 0, 1, 1, Edge.Box, BorderStyle.Single, 0.75, Color.Empty);
            }
        }

        /// <summary>
        /// Three-row totals box to the right of the items. Its 11.8 cm left indent equals the width
        /// of the name column, and its 3.7 + 3.5 cm columns end at 19 cm, the right edge of the
        /// items table.
        /// </summary>
        void ORDER_SUMMARY(Section section, eis_salesorder order)
        {
            Table table = section.AddTable();
            table.Format.Font.Size = 9;
            table.Borders.Color = TableBorder;
            table.Borders.Width = 0.25;
            table.Borders.Left.Width = 0.5;
            table.Borders.Right.Width = 0.5;
            table.Rows.LeftIndent = Unit.FromCentimeter(11.8);
            table.AddColumn("3.7cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("3.5cm").Format.Alignment = ParagraphAlignment.Right;


            Row row = table.AddRow();
            // KeepWith = 2 keeps this row on the same page as the next two rows, so the three
            // totals never split across a page break.
            row.KeepWith = 2;
            row.Cells[0].AddParagraph("Cena bez DPH: ").Format.Font.Bold = true;
            // "# ##0.00" puts a space before the last three integer digits, so 1234.5 prints as "1
            // 234.50". The decimal separator comes from the current culture.
            row.Cells[1].AddParagraph(totalExtendedPrice.ToString("# ##0.00") + " Kč").Format.Font.Bold = true;
            Row row2 = table.AddRow();
            row2.Cells[0].AddParagraph("DPH:").Format.Font.Bold = true;
            row2.Cells[1].AddParagraph((totaldph.ToString("# ##0.00 Kč")) ?? "").Format.Font.Bold = true;
            Row row3 = table.AddRow();
            row3.Cells[0].AddParagraph("Celkem s DPH:").Format.Font.Bold = true;
            row3.Cells[1].AddParagraph(totalExtendedPriceVat.ToString("# ##0.00") + " Kč").Format.Font.Bold = true;
            // Boxes all three rows across both columns with a 0.75 pt border.
            table.SetEdge(0, 0, 2, 2, Edge.Box, BorderStyle.Single, 0.75);
        }

        /// <summary>
        /// Builds a two-column row under the address: the issue date on the left and, for orders
        /// that are not gifts, the delivery method on the right. The first row holds only empty
        /// paragraphs and serves as a spacer.
        /// </summary>
        void ORDER_DETAILS(Section section, eis_salesorder order, bool bDarek)
        {
            // Any delivery value not listed in the cases below keeps the fallback "Jiný".
            var delivery = "Jiný";
            switch (order.Delivery)
            {
                case MelriRex.HUB.SalesOrderDelivery.CustomerOwn:
                    delivery = "Vlastní";
                    break;
                case MelriRex.HUB.SalesOrderDelivery.Landator:
                    delivery = "Doprava dodavatele";
                    break;
                case MelriRex.HUB.SalesOrderDelivery.Spedice:
                    delivery = "Zásilková služba";
                    break;
            }

            Table table = section.AddTable();
            table.AddColumn("11.8cm").Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn("8cm").Format.Alignment = ParagraphAlignment.Center;
            Row rowSpace = table.AddRow();
            rowSpace.Cells[0].AddParagraph();
            rowSpace.Cells[1].AddParagraph("");
            Row row = table.AddRow();
            Paragraph paragraphDate = row.Cells[0].AddParagraph();
            Paragraph paragraphDelivery = row.Cells[1].AddParagraph("");
            paragraphDate.Format.Font.Size = 10;
            paragraphDate.AddFormattedText("Datum vystavení: ", TextFormat.Bold);
            // "MMMM" writes the full month name in the current culture, so the wording follows the
            // machine's language settings. "yyy" writes the year with at least three digits.
            paragraphDate.AddText(order.DateCreated.ToString("d.MMMM yyy"));
            paragraphDate.Format.Alignment = ParagraphAlignment.Left;
            // For gift orders the right cell keeps only its empty paragraph.
            if (!bDarek)
            {
                paragraphDelivery.Format.Font.Size = 10;
                paragraphDelivery.AddFormattedText("Způsob dopravy: ", TextFormat.Bold);
                paragraphDelivery.AddText(delivery);
                paragraphDelivery.Format.Alignment = ParagraphAlignment.Left;
            }
        }

        /// <summary>
        /// Creates the page.
        /// </summary>
        private void CreatePage(eis_salesorder order)
        {
            // Only the 1 cm left margin stays as set here: PAGE_HEADER raises the top margin to 5
            // cm and PAGE_FOOTER raises the bottom margin to 3 cm.
            Section section = this.document.AddSection();

            section.PageSetup.LeftMargin = Unit.FromCentimeter(1);
            section.PageSetup.TopMargin = Unit.FromCentimeter(1);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(1);

            // Gift test: the reward flag, or a Note equal to "darek". The string comparison is
            // ordinal and case-sensitive, so "Darek" does not match.
            bool bDarek = order.isReward || order.Note == "darek";

            // Keep these calls in this order. The header and footer replace the margins set above,
            // the items header creates the table that the rows go into, and the rows set the
            // totals that the summary prints.
            PAGE_HEADER(section);
            PAGE_FOOTER(section);
            ORDER_HEADER(section, order);
            ORDER_ADDRESS_DELIVERY(section, order, bDarek);
            ORDER_DETAILS(section, order, bDarek);
            ORDER_ITEMS_HEADER(section, order, bDarek);
            ORDER_ITEMS_ITEMS(section, order);
            if (!bDarek)
            {
                ORDER_SUMMARY(section, order);
                DOCUMENT_FOOTER(section);
            }
        }

        /// <summary>
        /// Adds one row per order line to TABLE_OrderItems, then sets the three summary totals.
        /// </summary>
        private void ORDER_ITEMS_ITEMS(Section section, eis_salesorder order)
        {
            bool bDarek = order.isReward || order.Note == "darek";
            // Lines are read from the source collection behind the CollectionView, so the view's
            // own filter and sort do not apply. This order's lines are selected by matching
            // ID_eis_salesorder to GlobalId and are sorted by Order. The source must be an
            // IList<eis_salesorderline>; otherwise the as cast yields null and Where throws
            // ArgumentNullException.
            foreach (eis_salesorderline item in (((System.Windows.Data.CollectionView)EvraDor.DI.DI.VM_ORS.Lines).SourceCollection as IList<eis_salesorderline>).Where(x => x.ID_eis_salesorder == order.GlobalId).OrderBy(x => x.Order))
            {
                // Quantity, unit price and the line total with VAT are each used only when
                // positive. A zero or negative value becomes 0.
                Decimal quantity = 0;
                if (item.Quantity > 0)
                {
                    quantity = item.Quantity;
                }

                Decimal pricePerUnit = 0;

                if (item.UnitPrice > 0)
                {
                    pricePerUnit = item.UnitPrice;
                }

                Decimal vypocet = 0;

                if (item.TotalPriceVat > 0)
                {
                    vypocet = item.TotalPriceVat;
                }

                // Net line total. SazbaDesetiny is read as tenths of a percent, so 210 means 21 %,
                // and a line total of 121 is divided by 1.21 to give 100.
                Decimal extendedPrice = vypocet / (1 + item.SazbaDesetiny / 1000m);

                Row row = TABLE_OrderItems.AddRow();

                //dopocitat
                if (vypocet > 0 && pricePerUnit == 0)
                {
                    if (quantity > 0)
                    {
                        pricePerUnit = extendedPrice / quantity;
                    }
                    else
                    {
                        pricePerUnit = extendedPrice;
                    }
                }

                // zaklad
                row.TopPadding = 1.5;

                // NAZEV
                if (!object.Equals(item.Name, null) && item.Name.Length > 0)
                {
                    row.Cells[0].AddParagraph(item.Name);
                }
                if (!bDarek)
                {
                    // SAZBA DPH
                    row.Cells[1].AddParagraph(((item.SazbaDesetiny / 10).ToString("#0")) + " %");

                    // CENA/KS BEZ DPH
                    row.Cells[2].AddParagraph(pricePerUnit.ToString("# ##0.00"));

                    // POCET KS
                    row.Cells[3].AddParagraph(quantity.ToString("0"));

                    // CENA SUMA S DPH
                    row.Cells[4].AddParagraph(vypocet.ToString("# ##0.00"));
                }

                Decimal basePrice = (quantity * pricePerUnit);
                totalExtendedPrice = totalExtendedPrice + basePrice;

                if (!bDarek)
                {
                    // Gives each new row its own 0.75 pt box. Rows.Count - 1 is the index of the
                    // row just added.
                    TABLE_OrderItems.SetEdge(0, TABLE_OrderItems.Rows.Count - 1, 5, 1, Edge.Box, BorderStyle.Single, 0.75);
                }
                else
                {
                    TABLE_OrderItems.SetEdge(0, TABLE_OrderItems.Rows.Count - 1, 1, 1, Edge.Box, BorderStyle.Single, 0.75);
                }
            }
            // The summary figures are the order's TotalAmount and TotalAmountVat when those are
            // positive, not a sum of the printed rows. A non-positive TotalAmountVat leaves
            // totalExtendedPriceVat at its previous value.
            totalExtendedPrice = 0;
            if (order.TotalAmount > 0)
            {
                totalExtendedPrice = order.TotalAmount;
            }
            if (order.TotalAmountVat > 0)
            {
                totalExtendedPriceVat = order.TotalAmountVat;
            }
            // VAT shown in the summary is the difference of the two totals: 1210 with VAT and 1000
            // without give 210.
            totaldph = totalExtendedPriceVat - totalExtendedPrice;
        }


        private void FillContent(eis_salesorder order)
        {
            bool bDarek = order.isReward || order.Note == "darek";
            var items = (((System.Windows.Data.CollectionView)EvraDor.DI.DI.VM_ORS.Lines).SourceCollection as IList<eis_salesorderline>).Where(x => x.ID_eis_salesorder == order.GlobalId).OrderBy(x => x.Order);
            decimal totalExtendedPrice = 0;
            decimal totalExtendedPriceVat = 0;
            foreach (eis_salesorderline item in items)
            {
                Decimal quantity = 0;
                if (item.Quantity > 0)
                {
                    quantity = item.Quantity;
                }

                Decimal pricePerUnit = 0;

                if (item.UnitPrice > 0)
                {
                    pricePerUnit = item.UnitPrice;
                }

                Decimal vypocet = 0;

                if (item.TotalPriceVat > 0)
                {
                    vypocet = item.TotalPriceVat;
                }

                Decimal extendedPrice = 0;

                Row row = TABLE_OrderItems.AddRow();

                //dopocitat
                if (vypocet > 0 && pricePerUnit == 0)
                {
                    if (quantity > 0)
                    {
                        pricePerUnit = extendedPrice / quantity;
                    }
                    else
                    {
                        pricePerUnit = extendedPrice;
                    }
                }

                // zaklad
                row.TopPadding = 1.5;

                // NAZEV
                if (!object.Equals(item.Name, null) && item.Name.Length > 0)
                {
                    row.Cells[0].AddParagraph(item.Name);
                }
                if (!bDarek)
                {
                    // SAZBA DPH
                    row.Cells[1].AddParagraph(((item.SazbaDesetiny / 10).ToString("#0")) + " %");

                    // CENA/KS BEZ DPH
                    row.Cells[2].AddParagraph(pricePerUnit.ToString("# ##0.00"));

                    // POCET KS
                    row.Cells[3].AddParagraph(quantity.ToString("0"));

                    // CENA SUMA S DPH
                    row.Cells[4].AddParagraph(vypocet.ToString("# ##0.00"));
                }
                else
                {
                    row.Cells[1].AddParagraph(pricePerUnit.ToString("# ##0"));
                }

                Decimal basePrice = (quantity * pricePerUnit);
                totalExtendedPrice = totalExtendedPrice + basePrice;

                if (!bDarek)
                {
                    TABLE_OrderItems.SetEdge(0, TABLE_OrderItems.Rows.Count - 1, 5, 1, Edge.Box, BorderStyle.Single, 0.75);
                }
                else
                {
                    TABLE_OrderItems.SetEdge(0, TABLE_OrderItems.Rows.Count - 1, 2, 1, Edge.Box, BorderStyle.Single, 0.75);
                }
            }
            totalExtendedPrice = 0;
            if (order.TotalAmount > 0)
            {
                totalExtendedPrice = order.TotalAmount;
            }
            if (order.TotalAmountVat > 0)
            {
                totalExtendedPriceVat = order.TotalAmountVat;
            }
        }
    }
}
