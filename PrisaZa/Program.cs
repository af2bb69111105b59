using System;

namespace PrisaZa
{
    /// <summary>
    /// Classe principale 
    /// </summary>
    class Program
    {

        /// <summary>
        /// Metodo MAIN della app del Menu.
        /// Puo agire in queste modalita:
        ///     [0] Elenco degli account separati dal punto e virgola
        ///     [1] potrebbe essere add o remove
        ///     [2] il label o titolo
        ///     [3] Label del item xxx
        ///     [4] macro del item xxx
        ///     [pari] Label del item xxx
        ///     [dispri] macro del item xxx
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            if (args.Length != 0)
            {

                try
                {

                    String elenco = args[0];//contiene gli account 

                    //spezzo la stringa a ogni ;
                    String[] account = elenco.Split(';');
                    //ciclo tutti gli account ai quali devo fare le configurazioni
                    foreach (String accountName in account)
                    {


                        String fold = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        // Accounts without a menu file are skipped silently.
                        if (System.IO.File.Exists(fold + "\\Galvarix\\" + accountName + "\\MenuEsterni.txt"))
                        {

                            String macroFile = fold + "\\Galvarix\\" + accountName + "\\MenuEsterni.txt";
                            String blocco = " \n POPUP \"" + args[2] + "\" \n {";
                            //LA CICLO ANCHE PER ITEM SUCCESSIVI
                            for (int i = 3; i < args.Length; i = i + 2)
                            {
                                // Items come in label/macro pairs, so the arguments after the
                                // title must be even in number.
                                blocco = blocco + " \n MENUITEM \"" + args[i] + "\", \"" + args[i + 1] + "\" \n";
                            }
                            blocco = blocco + "} \n";


                            System.IO.TextReader file = System.IO.File.OpenText(macroFile);
                            string oldLsp = file.ReadToEnd();
                            file.Close();


                            if (args[1].Equals("remove"))
                            {
                                // The header is matched with the same leading space and newline
                                // that add writes, so only popups in that exact form are found.
                                int indexInizioPopUp = oldLsp.IndexOf(" \n POPUP \"" + args[2] + "\"");
                                if (indexInizioPopUp >= 0)
                                {
                                    // The popup ends at the first '}' after its header, so the
                                    // item labels and macros must not contain braces.
                                    int indexFinePopUp = oldLsp.IndexOf('}', indexInizioPopUp);
                                    oldLsp = oldLsp.Remove(indexInizioPopUp, indexFinePopUp - indexInizioPopUp + 1);
                                }


                            }

                            // The duplicate check compares the whole generated block, so a popup
                            // with the same title but different items is still added.
                            if (!oldLsp.Contains(blocco) && args[1].Equals("add"))
                            {//solo se non c'è già aggiungo

                                // The new popup goes just before the file's last closing brace, so
                                // the file must contain at least one '}'.
                                int index = oldLsp.LastIndexOf("}");
                                oldLsp = oldLsp.Insert(index, blocco);

                            }

                            //da visual a notepad


                            oldLsp = oldLsp.Replace("�", "à");
                            oldLsp = oldLsp.Replace("Ã\u00A0", "à");

                            System.IO.File.WriteAllText(macroFile, oldLsp);

                        }

                    }



                }
                catch (Exception ex)
                {
                    // Any exception stops the loop, so the accounts after the failing one are not
                    // processed.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }




            }


        }
    }



}
