/*
 * Counts how often each emoji key is picked and keeps the entries sorted by count, highest first,
 * so the keys that have reached the threshold form a prefix of the list. EmoUsed raises a count
 * and moves the entry forward, and GetFreqUseds reads that prefix. Save and Load store the list
 * through Settings as one comma-separated string in its sorted order, so the ordering survives a
 * reload.
 */
using System.Collections.Generic;
using System.Text;
using System;

namespace Emoji
{
    public class Favorities
    {
        private const string FAVORITIES_KEY = "EMO_FAVORS_KEY";
        /// <summary>
        /// A key counts as frequently used once its usage reaches 2.
        /// </summary>
        private const int FREQ = 2;

        class Emo : IComparable
        {
            public string emokey;
            public int usage;

            public Emo(string emokey, int usage)
            {
                this.emokey = emokey;
                this.usage = usage;
            }

            /// <summary>
            /// Higher usage sorts first: usage 3 against usage 1 gives -1, and equal counts give 0.
            /// </summary>
            public int CompareTo(object obj)
            {
                Emo emo = obj as Emo;
                if (emo != null)
                {
                    if (this.usage > emo.usage)
                        return -1;
                    else if (this.usage < emo.usage)
                        return 1;
                    else
                        return 0;
                }
                else
                    return -1;
            }

            /// <summary>
            /// Equality looks only at the key, so IndexOf in EmoUsed finds an entry whatever its
            /// count.
            /// </summary>
            public override bool Equals(object obj)
            {
                Emo emo = obj as Emo;
                return emo != null && this.emokey.Equals(emo.emokey);
            }
        }

        List<Emo> usedList = new List<Emo>();

        public event EventHandler ListChangedEvent;

        /// <summary>
        /// A new key is appended with count 1, which keeps the order because no count is below 1. A
        /// known key gets one more use and moves forward by swapping field values with each earlier
        /// entry of lower count. It stops at an equal count, so ties keep their older position:
        /// counts 2,1,1 with the third used become 2,2,1.
        /// </summary>
        public void EmoUsed(string emokey)
        {
            Emo emo = new Emo(emokey, 1);

            int ix = usedList.IndexOf(emo);

            bool updated = false;
            if (ix != -1)
            {
                emo = usedList[ix];
                emo.usage++;

                // The event is raised only once the count reaches the threshold, with the new
                // frequent list as sender.
                if (emo.usage >= FREQ)
                    updated = true;

                for (int i = ix - 1; i >= 0; i--)
                {
                    Emo temp = usedList[i];

                    if (emo.CompareTo(temp) >= 0)
                        break;

                    swapEmos(emo, temp);
                    emo = temp;
                }
            }
            else
                usedList.Add(emo);

            if (updated && ListChangedEvent != null)
                ListChangedEvent(GetFreqUseds(), null);
        }

        public List<string> GetFreqUseds()
        {
            List<string> list = new List<string>();

            // Stopping at the first low count relies on the list being sorted by count, highest
            // first.
            foreach (Emo emo in this.usedList)
            {
                if (emo.usage < FREQ)
                    break;
                list.Add(emo.emokey);
            }

            return list;
        }

        /// <summary>
        /// Contents are swapped, not references, so each list slot keeps holding the same object.
        /// </summary>
        private void swapEmos(Emo emo1, Emo emo2)
        {
            string emokey = emo2.emokey;
            int usage = emo2.usage;

            emo2.emokey = emo1.emokey;
            emo2.usage = emo1.usage;

            emo1.emokey = emokey;
            emo1.usage = usage;
        }

        /// <summary>
        /// Each entry is written as key, comma, count, comma, in list order.
        /// </summary>
        public void SaveFavorities()
        {
            StringBuilder builder = new StringBuilder();
            foreach (Emo emo in usedList)
            {
                builder.Append(emo.emokey);
                builder.Append(",");
                builder.Append(emo.usage);
                builder.Append(",");
            }

            Settings.SetValue<string>(FAVORITIES_KEY, builder.ToString());
        }

        public void LoadFavorities()
        {
            string favs = Settings.GetValue<String>(FAVORITIES_KEY, "");

            // An empty stored value leaves the list in memory as it is.
            if (!String.IsNullOrEmpty(favs))
            {
                this.usedList.Clear();
                string[] favarr = favs.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
                
                // Entries are read back as key and count pairs in saved order, so the list stays
                // sorted by count.
                for (int i = 0; i < favarr.Length; i += 2)
                {
                    Emo emo = new Emo(favarr[i], int.Parse(favarr[i + 1]));
                    usedList.Add(emo);
                }
            }
        }

        public void ClearFavorities()
        {
            this.usedList.Clear();
            Settings.SetValue<string>(FAVORITIES_KEY, "");
        }
    }
}
