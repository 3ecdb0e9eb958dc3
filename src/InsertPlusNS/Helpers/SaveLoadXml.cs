/*
 * Keeps the tile buttons and the user's registration token as two XML files beside the executable,
 * serialized through InsertPlusSerializer. Each Save call overwrites its whole file. Each Get call
 * reads and deserializes its file. When the file does not exist, Get builds a starting value (four
 * seeded buttons, or a token with NotRequested status), writes it at once and returns it, so the
 * next read finds the file.
 */
using InsertPlusNS.Helpers;
using InsertPlusNS.Models;
using System.Collections.ObjectModel;

namespace InsertPlusNS.Helpers
{
    using System.IO;
    using System.Xml.Serialization;
    using InsertPlusContracts.BusinessObjects;

    public static class SaveLoadXml
    {
        /// <summary>
        /// Both files live in the executable's folder, whatever the process working directory.
        /// </summary>
        static readonly string tilefile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "b.meta.set.xml");
        static readonly string userfile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "u.meta.set.xml");
        public static void SaveButtons(ObservableCollection<IPButton> buttons)
        {
            File.WriteAllText(tilefile, InsertPlusSerializer.SerializeSingleObject(buttons));
        }
        /// <summary>
        /// Only a missing file is handled here; a file that exists but fails to read or deserialize
        /// lets the exception reach the caller.
        /// </summary>
        public static ObservableCollection<IPButton> GetButtons()
        {
            try
            {
                using (var sr = new StreamReader(tilefile))
                {
                    return InsertPlusSerializer.DeSerializeSingleObject<ObservableCollection<IPButton>>(sr.ReadToEnd());
                }
            }
            catch (FileNotFoundException)
            {
                return SeedDefaults();
            }
        }
        public static void SaveUser(UserToken u)
        {
            File.WriteAllText(userfile, InsertPlusSerializer.SerializeSingleObject(u));
        }
        public static UserToken GetUser()
        {
            try
            {
                using (var sr = new StreamReader(userfile))
                {
                    return InsertPlusSerializer.DeSerializeSingleObject<UserToken>(sr.ReadToEnd());
                }
            }
            catch (FileNotFoundException)
            {
                // A fresh token starts at NotRequested, which the activation control shows as the
                // email sign-up form.
                UserToken user = new UserToken() { RegistrationStatus = UserRegistrationStatus.NotRequested };
                SaveUser(user);
                return user;
            }
        }
        /// <summary>
        /// Four search tiles in group "Your". ButtonOrder runs 1 to 4 (Google, Bing, Amazon,
        /// Facebook), and only Google has DefaultButton set. Each Route holds a {0} format
        /// placeholder.
        /// </summary>
        private static ObservableCollection<IPButton> SeedDefaults()
        {
            ObservableCollection<IPButton> obs = new ObservableCollection<IPButton>() {
                new IPButton{Id=System.Guid.Parse("d0918829-baa3-4150-93a9-d849e05afa67"), Text="Amazon", TileIcon="appbar_social_amazon", Group="Your", TileColor="#FF9900", Route="https://www.amazon.com/s?field-keywords={0}",DefaultButton=false, ToolTip="Search Amazon for something.",ButtonOrder=3 },
                new IPButton{Id=System.Guid.Parse("d9793a65-787f-442c-a4db-f71074cab3b5"), Text="Google", TileIcon="appbar_google", Group="Your", TileColor="#F90101", Route="https://www.google.com/#q={0}", DefaultButton=true, ToolTip="Search Google for something.", ButtonOrder=1},
                new IPButton{Id=System.Guid.Parse("94b77d8e-8496-47ae-8102-65afd336ac26"), Text="Bing", TileIcon="appbar_bing", Group="Your", TileColor="#1BA1E2", Route="https://www.bing.com/search?q={0}", DefaultButton=false, ToolTip="Search Bing for something.", ButtonOrder=2},
                new IPButton{Id=System.Guid.Parse("c4f9dcba-9d03-402b-9c61-152403f294d9"), Text="Facebook", TileIcon="appbar_social_facebook", Group="Your", TileColor="#365899", Route="https://www.facebook.com/search/top/?q={0}", DefaultButton=false, ToolTip="Search Facebook for something.", ButtonOrder=4}
            };
            // Saving here means the defaults are seeded only once; later loads read them back from
            // the file, including any changes saved since.
            SaveButtons(obs);
            return obs;
        }
    }
}
