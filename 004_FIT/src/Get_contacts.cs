/*
 * Looks up contacts in the same local database, either one field by exact name or every contact
 * whose Group equals the given value. The rows become Contacts_info view objects or plain name
 * lists. Each method creates its own data context and disposes it in a finally block, so results
 * are fully loaded before returning and nothing is kept between calls. The group queries decode
 * each stored image into a BitmapImage for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyNamespace;
using System.Collections;
using System.Linq;
using System.Data.Linq;
using System.Windows.Media.Imaging;
using System.IO;


namespace FIT
{
    public class Get_contacts
    {
        public string get_email_one(string name)
        {
            string email = "";
            IList<Contact> Mydata = null;
            var myDB = new AppDataContext("isostore:FIT/Database/AppData.sdf");
            try
            {
                // The name must match exactly. When several contacts share the name, the loop
                // keeps the email of the last one returned, and with no match the empty string is
                // returned.
                Mydata = myDB.Contacts.Where(d => d.Name == name).ToList();



                foreach (Contact n in Mydata)
                {
                    email= n.Email;
                    

                }
            }
            finally
            {
                if (myDB != null)
                {
                    myDB.Dispose();
                }
            }
            return email;

        }
        public string get_telefon(string name)
        {
            string telefon = "";
            IList<Contact> Mydata = null;
            var myDB = new AppDataContext("isostore:FIT/Database/AppData.sdf");
            try
            {
                Mydata = myDB.Contacts.Where(d => d.Name == name).ToList();



                foreach (Contact n in Mydata)
                {
                    // The same last-match rule as get_email_one applies here, to Phone.
                    telefon = n.Phone;
                   

                }
            }
            finally
            {
                if (myDB != null)
                {
                    myDB.Dispose();
                }
            }
            return telefon;


        }
        public List<Contacts_info> get_people(string structure)
        {
            List<Contacts_info> list_rezult = new List<Contacts_info>();
            IList<Contact> Mydata = null;
            var myDB = new AppDataContext("isostore:FIT/Database/AppData.sdf");
            try
            {
                // A group with no matching contacts gives an empty list, not null.
                Mydata = myDB.Contacts.Where(d =>d.Group==structure).ToList();



                foreach (Contact n in Mydata)
                {
                    // The stored image bytes are copied into a memory stream and set as the
                    // bitmap's source, so each contact carries an image ready to bind.
                    byte[] img = n.Image.ToArray();
                    MemoryStream imgMemoryStream = new MemoryStream(img);
                    BitmapImage imgFromDataBase = new BitmapImage();
                    imgFromDataBase.SetSource(imgMemoryStream);

                    // Email and phone go into a one-element list under Contains, kept apart from
                    // the name, room, image and group fields.
                    list_rezult.Add(new Contacts_info { Name = n.Name, Room = n.Room, Image = imgFromDataBase,Group=n.Group, Contains = new List<ExpandInfo_Contacts> { new ExpandInfo_Contacts { Email = n.Email, Phone = n.Phone } } });
                }
            }
            finally
            {
                if (myDB != null)
                {
                    myDB.Dispose();
                }
            }
            return list_rezult;
        }

        public List<Contacts_info> autocomplet(string structure)
        {
            List<Contacts_info> names = new List<Contacts_info>();
            IList<Contact> Mydata = null;
            var myDB = new AppDataContext("isostore:FIT/Database/AppData.sdf");
            try
            {
                Mydata = myDB.Contacts.Where(d => d.Group == structure).ToList();



                foreach (Contact n in Mydata)
                {
                    byte[] img = n.Image.ToArray();
                    MemoryStream imgMemoryStream = new MemoryStream(img);
                    BitmapImage imgFromDataBase = new BitmapImage();
                    imgFromDataBase.SetSource(imgMemoryStream);
                    // Only the name and image are filled here, and the other Contacts_info fields
                    // keep their defaults.
                    names.Add(new Contacts_info { Name=n.Name,Image=imgFromDataBase});


                }
            }
            finally
            {
                if (myDB != null)
                {
                    myDB.Dispose();
                }
            }
            return names;



        }

        public List<string> get_name_autocomplet(string structure)
        {
            List<string> names = new List<string>();
            IList<Contact> Mydata = null;
           
            var myDB = new AppDataContext("isostore:FIT/Database/AppData.sdf");
            try
            {
                Mydata = myDB.Contacts.Where(d => d.Group == structure).ToList();



                foreach (Contact n in Mydata)
                {
                    
                    // Names are returned in query order, and duplicates are kept.
                    names.Add(n.Name);


                }
            }
            finally
            {
                if (myDB != null)
                {
                    myDB.Dispose();
                }
            }
            return names;



        }
    }
}
