/*
 * Runs read-only queries over the Guides table of the app database, the file that
 * IsoStorage.SaveDatabase copies into isolated storage. Each method opens its own AppDataContext,
 * filters by Identification or Capitol, and materializes the rows with ToList while the context is
 * open. Only plain strings are returned, so no entity outlives the context. Identification encodes
 * the level: "0" marks a top chapter and "i.j" a subchapter of chapter i.
 */
using FIT.Database;
using MyNamespace;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace FIT
{
    public class Get_Guide
    {
        //Funkce slouží k získání kapitol pro rozcestník průvodce.
        public List<string> get_capitol_list()
        {
            List<string> capitol_list = new List<string>();
            IList<Guide> guide = null; ;

            using (var context = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                // Only rows whose Identification is exactly "0" count as chapters, and they come
                // in whatever order the database returns, since no ordering is applied.
                guide = context.Guides.Where(
                    x => x.Identification == "0").ToList();

                foreach (var res in guide)
                {
                    capitol_list.Add(res.Capitol);
                }
            }
            return capitol_list;
        }

        //Funkce slouží k získání pododdílů pro rozcestník průvodce.
        public List<List<ExpandInfo_Guide>> get_subchapter()
        {
            List<List<ExpandInfo_Guide>> subchapter_list = new List<List<ExpandInfo_Guide>>();
            IList<Guide> guide = null; ;

            using (var context = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                // This always yields ten lists, one per chapter 1 to 10, even when a chapter has
                // no rows. Each list gathers the keys i.1 to i.21 in that order; for example, i =
                // 2 and j = 3 queries "2.3". Keys beyond 21 and chapters beyond 10 are never read,
                // and each call issues 210 queries.
                for(int i = 1; i < 11; i++)
                {
                    List<ExpandInfo_Guide> subchapter_ = new List<ExpandInfo_Guide>();

                    for(int j = 1; j < 22; j++)
                    {
                        guide = context.Guides.Where(
                             x => x.Identification == i + "." + j).ToList();

                         foreach (var res in guide)
                         {
                             subchapter_.Add(new ExpandInfo_Guide()
                             {
                                 Subchapter = res.Capitol
                             });
                         }
                    }
                    subchapter_list.Add(subchapter_);
                }
            }
            return subchapter_list;
        }

        //Funkce slouží k získání textu kapitoly.
        public string get_text(string capitol)
        {
            string text = "";
            IList<Guide> guide = null; ;

            using (var context = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                guide = context.Guides.Where(
                    x => x.Capitol == capitol).ToList();

                // When several rows share the title, the last one's text wins; with no match the
                // empty string is returned.
                foreach (var res in guide)
                {
                    text = res.Text;
                }
            }

            return text;
        }

        //Funkce slouží k získání nadpisu u odstavce v kapitole.
        public List<string> get_subsubchapter_capitol(string identification)
        {
            List<string> capitol = new List<string>();
            IList<Guide> guide = null; ;

            using (var context = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                guide = context.Guides.Where(
                    x => x.Identification == identification).ToList();

                foreach (var res in guide)
                {
                    capitol.Add(res.Capitol);
                }
            }

            return capitol;
        }

        //Funkce slouží k získání textu u odstavce v kapitole.
        public List<string> get_subsubchapter_text(string identification)
        {
            List<string> text = new List<string>();
            IList<Guide> guide = null; ;

            using (var context = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                // Uses the same filter as get_subsubchapter_capitol but collects Text instead of
                // Capitol.
                guide = context.Guides.Where(
                    x => x.Identification == identification).ToList();

                foreach (var res in guide)
                {
                    text.Add(res.Text);
                }
            }

            return text;
        }

        //Funkce pro daný odkaz získá zeptá se do kterého subchapteru nebo chapteru patří a to vrátí.
        public string get_identification(string capitol)
        {
            string identification = "";

            IList<Guide> guide = null; ;

            using (var context = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {
                guide = context.Guides.Where(
                    x => x.Capitol == capitol).ToList();

                foreach (var res in guide)
                {
                    // TrimEnd drops trailing whitespace stored with the key, so "2.3  " becomes
                    // "2.3". The last matching row wins, and with no match the empty string is
                    // returned.
                    identification = res.Identification.TrimEnd();
                }
            }

            return identification;
        }
    }
}
