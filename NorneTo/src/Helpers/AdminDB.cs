/*
 * Opens a MySQL connection from a fixed connection string and checks a nickname and password
 * against logininfo joined with people. Conectar replaces the shared static connection before
 * calling login. login opens its own short-lived connection for the query, and Desconectar closes
 * the shared one.
 */
using System;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Data;
namespace NorneTo.Helpers
{
    class AdminDB
    {
        /// <summary>
        /// Instance field built from the static parts below. Static fields are initialised before
        /// any instance is created, so the concatenation sees their values.
        /// </summary>
        private string CadenaDeConexion = serv + db + usuario + pwd + "SslMode=Required;persistsecurityinfo=True;port=3306;Charset=utf8";

        public AdminDB()
        {

        }
        private  static MySqlConnection Conex = null;
        private static string serv = "Server=192.168.17.227;";
        private static string db = "Database=heyconnv3;";
        private static string usuario = "UID=<db_user>;";
        private static string pwd = "Password = <db_password>;";
        private static MySqlCommand Comando = new MySqlCommand();
        private static MySqlDataAdapter Adaptador = new MySqlDataAdapter();
        
        public bool Conectar(string _nick, string _password)
        {


            try
            {

                // Any previous shared connection is closed before it is replaced.
                Conex?.Close();
                Conex = new MySqlConnection(CadenaDeConexion);
                Conex.Open();
                return this.login(_nick, _password);               
            }
            catch (Exception ex)
            {
                // The user is shown a message, and the exception is still rethrown to the caller.
                System.Windows.MessageBox.Show("Ocurrio un error al conectar a la BD");
                throw;
            }
    }


        //CERRAR CONEXION A LA BASE DE DATOS
        public static void Desconectar()
        {
            // Conex stays null until Conectar assigns it, so Conectar must run first.
            Conex.Close();
        }

        public bool login(string nickname, string password)
        {
            object fila = 0;
            try
            {
                using (MySqlConnection connection = new MySqlConnection(this.CadenaDeConexion))
                {
                    connection.Open();
                    using (MySqlCommand command = new MySqlCommand("select people.* from logininfo left join people on logininfo.IDPerson = people.IDPerson " +
                        "where logininfo.Password= @idPassword AND logininfo.NickName= @idNick", connection))
                    {
                        command.CommandType = CommandType.Text;
                        command.Parameters.AddWithValue("@idPassword", password);
                        command.Parameters.AddWithValue("@idNick", nickname);
                        // ExecuteScalar returns the first column of the first matching row, or
                        // null when no row matches. Convert.ToBoolean turns null into false and a
                        // non-zero number into true.
                        fila = command.ExecuteScalar();
                        return Convert.ToBoolean(fila);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }




    }
}
