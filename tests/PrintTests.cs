/*
 * Checks PrintText on a register. One text of markup lines must come out as non-fiscal document
 * commands in the captured log: fonts map to FN codes, barcode and QR tags map to AddBC with their
 * type and size, unsupported tags are skipped with a log line, and a page cut splits the text.
 * Printing also needs an open shift, and with DoNotPrint set it sends no commands at all.
 */
using Resto.Front.Api.Exceptions;
using Xunit;

namespace ZenneLia.Spark.Plugin.Tests
{
    public class PrintTests
    {
        [Fact]
        public void J11_PrintTextTurnsMarkupIntoRegisterCommands()
        {
            var register = Front.Open();
            // The lines are joined with \n into one text, each line carrying its own tag or none.
            var log = Front.Log(() => register.PrintText(string.Join("\n",
                "<f0/>Заказ 12", "<f1/>Крупно", "<f2/>Шире", "простая строка", "<barcode>4600000000003</barcode>",
                "<qrcode size=\"3\" correction=\"M\">https://example.com/q</qrcode>", "<bell/>", "<logo/>",
                "<f1/>OPENCD", "<pulse/>", "<pagecut/>", "<f0/>После отреза")));

            Assert.Contains("<SNonFD R=\"0\" />", log);
            // Fonts map to FN codes as asserted: f0 to 0000, f1 to 2000 and f2 to 2100, and the
            // untagged line after f2 also gets 2100.
            Assert.Contains("<AddTXT FN=\"0000\"><Str>Заказ 12</Str></AddTXT>", log);
            Assert.Contains("<AddTXT FN=\"2000\"><Str>Крупно</Str></AddTXT>", log);
            Assert.Contains("<AddTXT FN=\"2100\"><Str>Шире</Str></AddTXT>", log);
            Assert.Contains("<AddTXT FN=\"2100\"><Str>простая строка</Str></AddTXT>", log);
            Assert.Contains("<AddBC TYPE=\"2\" X=\"1\" Y=\"50\"><VAL>4600000000003</VAL></AddBC>", log);
            Assert.Contains("<AddBC TYPE=\"9\" X=\"3\" Y=\"100\"><VAL>https://example.com/q</VAL></AddBC>", log);
            Assert.Contains("Skip line: [<bell/>]", log);
            Assert.Contains("Skip line: [<logo/>]", log);
            // No tag text may reach a Str element, not even escaped as &lt;.
            Assert.DoesNotContain("<Str>&lt;", log);
            // Exactly two OpenCdrw and two ENonFD are expected; the text holds two drawer lines
            // (OPENCD and pulse) and a page cut, and the line after the cut still prints.
            Assert.Equal(2, Front.Count(log, "<OpenCdrw />"));
            Assert.Equal(2, Front.Count(log, "<ENonFD RC=\"0\" KKTRC=\"0\""));
            Assert.Contains("<AddTXT FN=\"0000\"><Str>После отреза</Str></AddTXT>", log);
        }

        [Fact]
        public void PrintTextNeedsAnOpenShiftAndPrintsNothingInDoNotPrintMode()
        {
            // Started but never opened, so no shift exists and PrintText throws with that message.
            Assert.Equal("Не открыта смена", Assert.Throws<DeviceException>(() => Front.Start().PrintText("Текст")).Message);

            // The shift still opens with DoNotPrint set; only the printing commands are left out.
            var silent = Front.Open(Front.Set(Front.Settings(), nameof(Spark130Settings.DoNotPrint), true));
            var log = Front.Log(() => silent.PrintText("Текст"));
            Assert.DoesNotContain("<SNonFD", log);
            Assert.DoesNotContain("<AddTXT", log);
        }
    }
}
