/*
 * Stores SOLRITRAUserLoginModel rows; all its behaviour is inherited from DatabaseSQLite.
 */
using CyroTro.Models;
using CyroTro.Services;

namespace CyroTro.Repository
{
    public class UserLoginRepository : DatabaseSQLite<SOLRITRAUserLoginModel>
    {
    }
}
