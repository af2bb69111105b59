using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests
{
    // PrisaZa attraverso Program.Main, sui MenuEsterni.txt dove il programma li cerca.
    public class PrisaZaTests : IDisposable
    {
        const string Menu = "MENU\n{\n POPUP \"Esistente\"\n {\n MENUITEM \"Uno\", \"m1\"\n }\n}\n";
        /// <summary>
        /// Account names get a fresh GUID for each test instance, so the machine-wide
        /// CommonApplicationData folders never collide between tests or with real accounts.
        /// </summary>
        readonly string a1 = "PZ1_" + Guid.NewGuid().ToString("N"), a2 = "PZ2_" + Guid.NewGuid().ToString("N");

        static string Cartella(string account)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Galvarix\\" + account;
        }

        static string File_(string account)
        {
            return Cartella(account) + "\\MenuEsterni.txt";
        }

        static void Main_(params string[] args)
        {
            // Main is static and non-public, so reflection needs NonPublic. The string array is
            // wrapped in an object array so Invoke passes it as Main's single argument instead of
            // spreading it.
            Assembly.Load("PrisaZa").GetType("PrisaZa.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        public PrisaZaTests()
        {
            foreach (string a in new[] { a1, a2 })
            {
                Directory.CreateDirectory(Cartella(a));
                File.WriteAllText(File_(a), Menu);
            }
        }

        public void Dispose()
        {
            foreach (string a in new[] { a1, a2 })
                Directory.Delete(Cartella(a), true);
        }

        const string Blocco = " \n POPUP \"Energia\" \n { \n MENUITEM \"Calcolo U\", \"CALCOLA_U\" \n \n MENUITEM \"Classe\", \"CLASSE\" \n} \n";

        [Fact]
        public void Add_DueVociSuDueAccount_UnaVolta()
        {
            string[] add = { a1 + ";" + a2, "add", "Energia", "Calcolo U", "CALCOLA_U", "Classe", "CLASSE" };
            Main_(add);
            // The new popup block is expected just before the menu's last closing brace, with the
            // existing popup left untouched.
            string atteso = Menu.Substring(0, Menu.LastIndexOf('}')) + Blocco + "}\n";
            Assert.Equal(atteso, File.ReadAllText(File_(a1)));
            Assert.Equal(atteso, File.ReadAllText(File_(a2)));
            // Repeating the same add must leave the file byte-for-byte unchanged, with no second
            // Energia popup.
            Main_(add);
            Assert.Equal(atteso, File.ReadAllText(File_(a1)));
        }

        // Le lettere accentate del file restano come sono.
        [Fact]
        public void Add_LettereAccentateRestano()
        {
            File.WriteAllText(File_(a1), Menu.Replace("Esistente", "Città"));
            Main_(a1, "add", "Energia", "Calcolo U", "CALCOLA_U");
            Assert.Contains("POPUP \"Città\"", File.ReadAllText(File_(a1)));
        }

        [Fact]
        public void Remove_TogliePopupELasciaIlResto()
        {
            Main_(a1, "add", "Energia", "Calcolo U", "CALCOLA_U");
            Main_(a1, "remove", "Energia");
            string dopo = File.ReadAllText(File_(a1));
            Assert.DoesNotContain("Energia", dopo);
            Assert.DoesNotContain("CALCOLA_U", dopo);
            // Resta solo lo spazio che seguiva la graffa del popup.
            Assert.Equal(Menu.Replace(" ", "").Replace("\n", ""), dopo.Replace(" ", "").Replace("\n", ""));
        }

        [Fact]
        public void AccountSenzaMenu_SaltatoEGliAltriModificati()
        {
            // An account with no menu folder must be skipped without throwing, and the next
            // account in the list still gets the popup.
            Main_("PZ_MANCANTE_" + Guid.NewGuid().ToString("N") + ";" + a1, "add", "Energia", "Classe", "CLASSE");
            Assert.Contains("POPUP \"Energia\"", File.ReadAllText(File_(a1)));
            // With no arguments, Main must leave every menu file unchanged.
            Main_();
            Assert.Equal(Menu, File.ReadAllText(File_(a2)));
        }
    }
}
