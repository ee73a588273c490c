/*
 * Declares the contract for storing per-user authorization codes and passwords, along with a
 * helper that fetches the implementation from the service locator.
 */
using System;
using System.Data.SQLite;
using CyvaNix.Common;
using CyvaNix;
using BriviVik.Modules.Entities;
using torsafen;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.Services.DAL
{
    public static class PersisterExtensions
    {
        public static IAuthCodePersister GetAuthCodePersister() => ServiceLocator.Current.GetInstance<IAuthCodePersister>();
        /// <summary>
        /// Extension form that can be called on any object; the receiver is ignored and the same
        /// locator lookup runs.
        /// </summary>
        public static IAuthCodePersister GetAuthCodePersister(this Object a) => GetAuthCodePersister();
    }

    public interface IAuthCodePersister
    {
        CallResult InsertOrUpdate(string userName, string authId, string authCode, string email);
        CallResult UpdatePassword(string userName, string passWord);
        AuthCodeInfo Get(string userName);
        AuthCodeInfo InitAndGet(string userName, string defaultPassword);
        string NewCode();
    }
}
