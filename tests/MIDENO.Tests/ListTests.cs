/*
 * Checks the block list, the whitelist and transaction type registration against the shared
 * database. Phone numbers are random eight-digit numbers behind a country prefix. The transaction
 * type tests reuse DepartmentKeywordTests.Register to create types tied to fresh departments. The
 * last test checks that a failing department link leaves no type behind.
 */
using System;
using System.IO;
using System.Linq;
using Business.Entities;
using MIDENO.Business.Components;
using MIDENO.Business.Data;
using Xunit;

namespace MIDENO.Tests
{
    public class ListTests
    {
        [Fact]
        public void BlockListAddsListsAndRemovesNumbers()
        {
            MIDENO_BlockNoBC bc = new MIDENO_BlockNoBC();
            // The random number always has eight digits, so every number is "60" followed by eight
            // digits.
            MIDENO_BlockNo number = new MIDENO_BlockNo { PhoneNo = "60" + new Random().Next(10000000, 99999999) };

            Assert.Equal(1, bc.insertBlockListNo(number));
            // The first insert reports 1. Adding the same number again reports 0.
            Assert.Equal(0, bc.insertBlockListNo(number));
            Assert.Equal(new[] { number.PhoneNo }, TestDb.Column(bc.GetBlockList(number).Tables[0]));
            Assert.True(bc.DelBlockList(number.PhoneNo));
            // The first removal succeeds. Removing it again finds nothing and reports false.
            Assert.False(bc.DelBlockList(number.PhoneNo));
            Assert.Empty(bc.GetBlockList(number).Tables[0].Rows);
        }

        [Fact]
        public void WhitelistAddsChecksEditsAndDeletes()
        {
            MIDENO_WhitelistBC bc = new MIDENO_WhitelistBC();
            string number = "65" + new Random().Next(10000000, 99999999);
            int first = bc.insertWhiteList(new MIDENO_Whitelist { Msisdn = number });
            // MsisdnUnique reports 1 when the number is already present. It reports 0 when the
            // only match is the ID passed as the second argument, which is the case when the entry
            // is being edited.
            Assert.Equal(1, bc.MsisdnUnique(number));
            Assert.Equal(0, bc.MsisdnUnique(number, first.ToString()));
            Assert.True(new MIDENO_APIBC().CheckWhitelist(number));

            bc.editWhiteList(new MIDENO_Whitelist { ID = first, Msisdn = number + "1" });
            Assert.False(new MIDENO_APIBC().CheckWhitelist(number));
            // Searching by the old number is expected to find the edited entry, which means the
            // search matches numbers that begin with or contain the text.
            Assert.Equal(new[] { number + "1" }, TestDb.Column(bc.GetWhitelist(new MIDENO_Whitelist { Msisdn = number }).Tables[0], 1));

            int second = bc.insertWhiteList(new MIDENO_Whitelist { Msisdn = number + "2" });
            int third = bc.insertWhiteList(new MIDENO_Whitelist { Msisdn = number + "3" });
            Assert.True(bc.DeleteWhitelist(first));
            // DeleteWhitelistItems takes a comma-separated list of IDs. Deleting one of them again
            // afterwards reports false.
            Assert.True(bc.DeleteWhitelistItems(second + "," + third));
            Assert.False(bc.DeleteWhitelist(second));
            Assert.Empty(bc.GetWhitelist(new MIDENO_Whitelist { Msisdn = number }).Tables[0].Rows);
        }

        [Fact]
        public void TransactionTypesAreRegisteredEditedListedExportedAndRemoved()
        {
            string[] codes = new[] { TestDb.Department(), TestDb.Department() }.OrderBy(c => c, StringComparer.Ordinal).ToArray();
            string first = codes[0], second = codes[1];
            MIDENO_TransTypeBC bc = new MIDENO_TransTypeBC();
            TransType transType = bc.getTransactionType(DepartmentKeywordTests.Register(first));
            Assert.Equal(transType.ID, bc.getTransactionType(transType.Name, ApiTypes.MRT).ID);
            // Lookup by name is tied to the API type, so the MRT type is not found as Kiosk.
            Assert.Null(bc.getTransactionType(transType.Name, ApiTypes.Kiosk));

            transType.ApiTypes = ApiTypes.Kiosk;
            // The second department is taken from another registered type, so its entity carries
            // what SelectInvolvedDepartments loads rather than only an ID.
            transType.InvolvedDepartments.Add(new MIDENO_TransTypeDAC().SelectInvolvedDepartments(DepartmentKeywordTests.Register(second)).Single());
            bc.EditTransactionType(transType);
            Assert.Equal(codes, bc.getTransactionType(transType.ID).InvolvedDepartments.Select(d => d.DepartCode));

            // Skipping the first column, the list row holds the name, the API type name and the
            // department codes joined by a comma.
            Assert.Equal(new[] { transType.Name, "Kiosk", first + "," + second }, bc.getTransTypeList(transType.Name, ApiTypes.Kiosk, "1", "").Rows[0].ItemArray.Skip(1));
            Assert.Empty(bc.getTransTypeList(transType.Name, ApiTypes.MRT, "1", "").Rows);
            // In the export, the joined codes are quoted because they contain a comma.
            Assert.Contains(transType.Name + ",Kiosk,\"" + first + "," + second + "\"", File.ReadAllText(bc.exportTransTypeList(transType.Name, null, "1", "")));

            bc.RemoveTransactionType(transType.ID);
            Assert.Empty(bc.getTransTypeList(transType.Name, null, "1", "").Rows);
        }

        [Fact]
        public void FailingDepartmentLinkRollsBackTheRegistration()
        {
            TransType transType = new TransType { Name = TestDb.Unique("t"), ApiTypes = ApiTypes.Kiosk };
            // DeptID -1 matches no department, so linking it is expected to fail partway through
            // registration.
            transType.InvolvedDepartments.Add(new MIDENO_Department { DeptID = -1 });

            Assert.ThrowsAny<Exception>(() => new MIDENO_TransTypeBC().RegisterTransactionType(transType));
            // After the failure, no type of that name exists, so the type row is rolled back
            // together with the failed link.
            Assert.Null(new MIDENO_TransTypeBC().getTransactionType(transType.Name, ApiTypes.Kiosk));
        }
    }
}
