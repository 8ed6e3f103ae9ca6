using System;
using System.IO;
using Fiskal.Enums;
using Fiskal.Output_structures;
using Fiskal.Parsing.Textline_data;
using Xunit;

namespace Fiskal.Tests
{
    /// <summary>
    /// The rules the jobs rest on: arguments, the input format, amounts and dates, line 1 of a
    /// receipt, the business-premises line and code pages.
    /// </summary>
    public class RuleTests
    {
        const string Line1 = "12345678903;1;18.12.2026 10:15:00;P;123;POS1;1;125,5;K;12345678903;0;;10;;;";

        [Fact]
        public void ArgumentsAreRead()
        {
            string input = Path.GetTempFileName();
            var parser = new ArgumentParser(new[] { "-t", "0", "-i", input, "-o", "out.txt", "-enc", "cp852", "-to", "500", "-demo", "1", "-debug", "-h" });
            Assert.True(parser.IsValid);
            Assert.Equal(InputFileType.PoslovniProstor, parser.InputFileType);
            Assert.Equal("out.txt", parser.OutputFileName);
            Assert.Equal("CP852", parser.CodePage);
            Assert.Equal(500, parser.Timeout);
            Assert.True(parser.Demo);
            Assert.True(parser.DebugOption);
            Assert.Equal("history.log", parser.HistoryLog);
            Assert.False(new ArgumentParser(new[] { "-i", input, "-o" }).IsValid);
            File.Delete(input);
        }

        [Theory]
        [InlineData("-x")]
        [InlineData("-t Racun")]
        [InlineData("-to abc")]
        [InlineData("-to -1")]
        [InlineData("-demo 2")]
        [InlineData("-i nema-te-datoteke.txt")]
        public void BadArgumentsAreRefused(string args)
        {
            Assert.Throws<ArgumentException>(() => new ArgumentParser(args.Split(' ')));
        }

        [Fact]
        public void UnitsHonourEscapesAndCommentsAreDropped()
        {
            Assert.Equal(new[] { "a;b", "c\\d", "e\\x", "" }, InputReformatter.GetUnits("a\\;b;c\\\\d;e\\x;"));
            Assert.Equal(new[] { "a", "b" }, InputReformatter.RemoveComments(new[] { "# x", "a", "  #y", "b" }));
        }

        [Theory]
        [InlineData("125,5", "125.5")]
        [InlineData("125", "125.00")]
        [InlineData("-1.25", "-1.25")]
        [InlineData("1.2,3", null)]
        [InlineData("1-2", null)]
        [InlineData("12a", null)]
        public void AmountsAreNormalised(string input, string expected)
        {
            Assert.Equal(expected, input.ParseFiskAmount());
        }

        [Theory]
        [InlineData("31.02.2026 10:00:00")]
        [InlineData("18.12.2026 24:00:00")]
        [InlineData("18.12.2026")]
        public void BadDatesAreRefused(string input)
        {
            Assert.Equal(new DateTime(2026, 12, 18, 15, 15, 0), "18.12.2026 15:15:00".ParseFiskDateTime());
            Assert.Equal("18.12.2026 15:15:00", new DateTime(2026, 12, 18, 15, 15, 0).ToString(InputReformatter.RequiredDateTimeFormat));
            Assert.StartsWith("16;Neispravan format datuma", Assert.Throws<FiskException>(() => input.ParseFiskDateTime()).Errors);
        }

        [Fact]
        public void ErrorLogEntriesAreSeparateLines()
        {
            var log = new Logs.ErrorLog("FiskLog.LOG");
            log.AddEntry(new Logs.LogError(1, "a;b"));
            log.AddEntry(new Logs.LogError(2, "c"));
            Assert.Equal("1;a|b" + Environment.NewLine + "2;c", log.SerializeLog());
        }

        [Fact]
        public void ReceiptLineOneIsRead()
        {
            var info = new GeneralInfo(Line1 + ";JIR;ZKI", InputFileType.RacunSaPratecimDokumentom);
            Assert.True(info.USustavuPdVa);
            Assert.False(info.NaknadnaDostava);
            Assert.Equal(new DateTime(2026, 12, 18, 10, 15, 0), info.Datum);
            Assert.Equal("125.5", info.IznosUkupno);
            Assert.Equal("10.00", info.IznosMarze);
            Assert.Null(info.IznosOslobodjenPdVa);
            Assert.Equal(NacinPlacanjaType.K, info.NacinPlacanja);
            Assert.Equal("JIR", info.JirPd);
            Assert.Equal("ZKI", info.ZastKodPd);
            Assert.Null(new GeneralInfo(Line1 + ";JIR;ZKI", InputFileType.Racun).JirPd);
        }

        [Fact]
        public void BadReceiptValuesNameTheirField()
        {
            string errors = Assert.Throws<FiskException>(() => new GeneralInfo(Line1.Replace(";P;", ";X;"), InputFileType.Racun)).Errors;
            Assert.Contains("19;Nepoznata oznaka slijednosti 'X'.", errors);
            Assert.Contains("18;Neispravna vrijednost na polju 'OznakaSlijednosti (parametar 4)' u retku 1.", errors);
            Assert.Contains("'Datum (parametar 3)'", Assert.Throws<FiskException>(() => new GeneralInfo(Line1.Replace("10:15:00", "10:75:00"), InputFileType.Racun)).Errors);
            Assert.Equal("Broj vrijednosti za Pdv mora biti višekratnik broja 3.",
                Assert.Throws<InvalidDataException>(() => new RacunStructure(Line1 + "\n25;100\n\n\n")).Message);
        }

        [Theory]
        [InlineData("12345678903;POS1;8-16;18.12.2026;Ilica;1;;10000;Zagreb;Zagreb;;;Kiosk", "21;Dozvoljeno je navoditi samo podatke za adresu")]
        [InlineData("12345678903;POS1;8-16;18.12.2026;Ilica;1;;10000;Zagreb;Zagreb;;", "19;Linija 1 ulazne datoteke za poslovni prostor mora navesti 13 parametara.")]
        [InlineData("12345678903;POS1;8-16;18.12.2026;;;;;;;X;;Kiosk", "19;Neispravna oznaka zatvaranja 'X'.\n18;Neispravna vrijednost na polju 'OznZat (parametar 11)' u retku 1.")]
        [InlineData("# samo komentar", "23;Neispravan broj linija u ulaznoj datoteci (učitano 0, mora biti 1).")]
        public void BadBusinessPremisesLinesAreRefused(string line, string errors)
        {
            Assert.StartsWith(errors.Replace("\n", Environment.NewLine), Assert.Throws<FiskException>(() => new PoslovniProstorStructure(line)).Errors);
        }

        [Fact]
        public void CodePagesConvertCroatianLetters()
        {
            Assert.Equal("šŠđĐčČćĆžŽ x", CodePageConverter.Convert("{[|\\~^}]`@ x", "CP437CRO", ""));
            Assert.Equal("{[|\\~^}]`@ x", CodePageConverter.Convert("šŠđĐčČćĆžŽ x", "", "CP437CRO"));
            Assert.Equal("šŠđĐčČćĆžŽ", CodePageConverter.Convert("ȱȰȈȉřŲĴŃŧŦ", "CP852", "CP1250"));
            Assert.Equal("sSdDcCcCzZ", CodePageConverter.Convert("šŠđĐčČćĆžŽ", "CP1250", "CP437"));
        }
    }
}
