/*
 * Reads and writes the color and font size of the text style row whose id is 1, in the local
 * database at an isolated-storage path. Each method opens its own data context and disposes it
 * before returning, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyNamespace;
using System.Linq;
using System.Data.Linq;

namespace FIT
{
    public class Get_TextStyle
    {
        public string get_color()
        {
            String color= "";

            IList<TextStyle> Mydata = null;
            using (AppDataContext AppDB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {

                // The query is loaded with ToList before the context is disposed. If several rows
                // match, the loop keeps the value of the last one. With no match, the empty string
                // is returned.
                Mydata = AppDB.TextStyles.Where(d => d.IdTextStyle == 1).ToList();



                foreach (TextStyle n in Mydata)
                {
                    color=n.Color;

                }
            }

            return color;
        }

        public double get_fontsize()
        {
            double fontsize = 0;

            IList<TextStyle> Mydata = null;
            using (AppDataContext AppDB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {

                // With no matching row the result stays 0.
                Mydata = AppDB.TextStyles.Where(d => d.IdTextStyle == 1).ToList();



                foreach (TextStyle n in Mydata)
                {
                    fontsize = Convert.ToDouble(n.Fontsize);

                }
            }

            return fontsize;
        }
        public void update_color(string color)
        {
            using (AppDataContext DB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {


                // First throws InvalidOperationException if row 1 does not exist, so updates
                // assume the row is already there. The change is saved only when SubmitChanges
                // runs.
                TextStyle edit = DB.TextStyles.Where(c => c.IdTextStyle == 1).First();
                edit.Color = color;
                DB.SubmitChanges();
            }

        }
        public void update_fontsize(double fontsize)
        {
            using (AppDataContext DB = new AppDataContext("isostore:FIT/Database/AppData.sdf"))
            {


                // This is the same lookup as update_color, and only the font size column changes.
                TextStyle edit = DB.TextStyles.Where(c => c.IdTextStyle == 1).First();
                edit.Fontsize = fontsize;
                DB.SubmitChanges();
            }

        }
    }
}
