namespace HomeWP
{
    using System.Data.Linq;

    /// <summary>
    /// This defines the Datacontext.
    /// </summary>
    public class HMDataContext : DataContext
    {
        /// <summary>
        /// Specify the connection string as a static.
        /// </summary>
        public static string DBConnectionString = @"Data Source=isostore:/HM.sdf";

        /// <summary>
        /// A HomematicDevice-table that allows this DataContext object to query Device-Objects.
        /// </summary>
        public Table<Device> HMDevices;

        /// <summary>
        /// A HomematicChildren-table that allows this DataContext object to query Children-Objects.
        /// </summary>
        public Table<Children> HMChildren;
        
        /// <summary>
        /// A HomematicRoom-table that allows this DataContext object to query Room-Objects.
        /// </summary>
        public Table<DeviceRoom> HMRoom;

        /// <summary>
        /// A HomematicFunction-table that allows this DataContext object to query Function-Objects.
        /// </summary>
        public Table<DeviceFunction> HMFunction;

        /// <summary>
        /// A HomematicParamSet-table that allows this DataContext object to query ParamSet-Objects.
        /// </summary>
        public Table<ParamSet> HMParamSet;

        /// <summary>
        /// A CCUSettings-table that allows this DataContext object to query CCUSetting-Objects to customize
        /// his CCU-Connection.
        /// </summary>
        public Table<CCUSettings> HMCCUSettings;

        /// <summary>
        /// A Variable-table that allows this DataContext object to query Variable-objects that are representing
        /// variables created and configured by the connected CCU.
        /// </summary>
        public Table<SystemVariable> HMVariables;

        /// <summary>
        /// A Favorite-table that allows this DataContext object to query Favorites-objects
        /// that are representing favorites organized by the user of the application.
        /// </summary>
        public Table<Favorite> HMFavorite;

        /// <summary>
        /// Initializes a new instance of the DataContext class with a connection string.
        /// </summary>
        /// <param name="connectionString">The connection settings for the database.</param>
        public HMDataContext(string connectionString)
            : base(connectionString)
        {
        }
    }
}
