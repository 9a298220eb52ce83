using KonvBririZaToolbox.Db;

namespace BankAfstemning.Update
{
    public static class DatabaseOpdatering
    {
        public static void UpdateDatabase(BririZaDatabase valdafenDb)
        {
        }
    }
}
