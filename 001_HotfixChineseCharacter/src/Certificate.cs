/*
 * Holds one certificate record, an ID plus a getTime value stored as a long. It can be created
 * empty, copied from another Certificate, built from explicit values, or read from a BBJsonObject
 * through Format.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class Certificate : IServerResult
    {
        public string certificateID;
        public long getTime;
        
        public Certificate()
        {
            
        }

        public Certificate(Certificate data)
        {
            certificateID = data.certificateID;
            getTime = data.getTime;
        }

        public Certificate(string id, long time)
        {
            certificateID = id;
            getTime = time;
        }
        
        
        public Certificate(BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            certificateID = dic["certificateID"].AsString();
            // Both keys are indexed without a ContainsKey check, unlike the optional fields in
            // StorageCommonData.Format.
            getTime = (long)dic["getTime"].To(typeof(long));
        }
    }
    
}
