/*
 * Creates the two SQLite tables used by ApplicationDBContext: resolved undelivered order lines,
 * keyed by the order line id, and locally kept sales orders, keyed by an autoincrement LocalId. Up
 * creates the tables and Down drops them. String columns are nullable, matching OnModelCreating.
 * DateTime and decimal values are stored as TEXT, which is how the SQLite provider maps them.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace EvraDor.Data.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // There is one row per order line id. A second row with the same ID_eis_salesorderline
            // conflicts on the primary key.
            migrationBuilder.CreateTable(
                name: "LocalOrderLinesSolved",
                columns: table => new
                {
                    ID_eis_salesorderline = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SolvedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SolvedAs = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LocalOrderLinesSolved", x => x.ID_eis_salesorderline);
                });

            // GlobalId is a plain non-null int column, not a key, so several rows may hold the
            // same value.
            migrationBuilder.CreateTable(
                name: "LocalSalesOrders",
                columns: table => new
                {
                    LocalId = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GlobalId = table.Column<int>(type: "INTEGER", nullable: false),
                    NoteInt = table.Column<string>(type: "TEXT", nullable: true),
                    VoucherNr = table.Column<string>(type: "TEXT", nullable: true),
                    Note = table.Column<string>(type: "TEXT", nullable: true),
                    ExtId = table.Column<string>(type: "TEXT", nullable: true),
                    DateToOrder = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Status = table.Column<int>(type: "INTEGER", nullable: false),
                    Payment = table.Column<int>(type: "INTEGER", nullable: false),
                    Delivery = table.Column<int>(type: "INTEGER", nullable: false),
                    Warehouse = table.Column<int>(type: "INTEGER", nullable: false),
                    ID_DeliveryAddress = table.Column<int>(type: "INTEGER", nullable: false),
                    ExtId_Payment = table.Column<string>(type: "TEXT", nullable: true),
                    ExtId_Delivery = table.Column<string>(type: "TEXT", nullable: true),
                    ExtId_DeliveryAddress = table.Column<string>(type: "TEXT", nullable: true),
                    ExtId_Warehouse = table.Column<string>(type: "TEXT", nullable: true),
                    DateCreated = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateTime_Edited = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Ico = table.Column<string>(type: "TEXT", nullable: true),
                    Dic = table.Column<string>(type: "TEXT", nullable: true),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Street = table.Column<string>(type: "TEXT", nullable: true),
                    Zipcode = table.Column<string>(type: "TEXT", nullable: true),
                    TotalAmountVat = table.Column<decimal>(type: "TEXT", nullable: false),
                    TotalAmount = table.Column<decimal>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // Only LocalId is keyed. No index or unique constraint is created on GlobalId
                    // or on any ExtId column.
                    table.PrimaryKey("PK_LocalSalesOrders", x => x.LocalId);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // No foreign key links the two tables, so the order in which they are dropped does not
            // matter.
            migrationBuilder.DropTable(
                name: "LocalOrderLinesSolved");

            migrationBuilder.DropTable(
                name: "LocalSalesOrders");
        }
    }
}
