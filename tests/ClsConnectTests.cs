/*
 * Checks clsConnect against a live SQL Server. The constructor rebuilds tblWork with rows
 * (1,'a',5) and (2,'b',10) through clsDirection, and each test runs one helper and reads the
 * result back through clsReader or clsInstruction. xUnit creates a new instance for every test, so
 * each test starts from two rows with a cost sum of 15.
 */
using System.Data.SqlClient;
using Xunit;

namespace AppManageWork.Tests
{
    // clsConnect holds one static connection, so its tests stay in this one class.
    public class ClsConnectTests
    {
        public ClsConnectTests()
        {
            clsConnect.cnnStr = "Data Source=127.0.0.1,1433;User ID=sa;Password=sa";
            clsConnect.setCnn();
            clsConnect.clsDirection("Drop Table If Exists tblWork");
            clsConnect.clsDirection("Create Table tblWork (id int, title nvarchar(50), cost int)");
            clsConnect.clsDirection("Insert Into tblWork Values(1, 'a', 5)");
            clsConnect.clsDirection("Insert Into tblWork Values(2, 'b', 10)");
        }

        [Fact]
        public void ClsDirectionRunsOneStatement()
        {
            Assert.Throws<SqlException>(() => clsConnect.clsDirection("Delete From noTable"));
            clsConnect.clsDirection("Delete From tblWork Where id = 1");
            // Only row 2 is left after the delete, so Count(*) comes back as the string "1".
            Assert.Equal("1", clsConnect.clsInstruction("Count(*)", "tblWork", "1=1"));
        }

        [Fact]
        public void ClsSqlInsertsUpdatesDeletesAndRunsOtherInAnyCase()
        {
            Assert.Throws<SqlException>(() => clsConnect.clsSql("3", "noTable", "insert", ""));
            // The command word is matched whatever its case. Here the insert adds row 3, so the
            // count goes from 2 to 3.
            clsConnect.clsSql("3, 'c', 20", "tblWork", "Insert", "");
            Assert.Equal("3", clsConnect.clsInstruction("Count(*)", "tblWork", "1=1"));
            clsConnect.clsSql("title = 'd'", "tblWork", "UPDATE", "id = 2");
            Assert.Equal("d", clsConnect.clsReader("title", "tblWork", "id = 2"));
            clsConnect.clsSql("", "tblWork", "Delete", "id = 1");
            // A lookup that matches no row gives "nothing" instead of throwing.
            Assert.Equal("nothing", clsConnect.clsReader("title", "tblWork", "id = 1"));
            clsConnect.clsSql("Update tblWork Set cost = 7", "", "Other", "");
            // Rows 2 and 3 remain after the delete, each now with cost 7, so the sum is 14.
            Assert.Equal("14", clsConnect.clsInstruction("Sum(cost)", "tblWork", "1=1"));
            // Parameters carry a value with a quote that would end a string literal if it were
            // written into the text.
            clsConnect.clsSql("title = @title", "tblWork", "update", "id = @id", new SqlParameter("@title", "it's"), new SqlParameter("@id", 2));
            Assert.Equal("it's", clsConnect.clsReader("title", "tblWork", "id = @id", new SqlParameter("@id", 2)));
        }

        [Fact]
        public void ClsReaderGivesTheFirstColumnOfTheFirstRowOrNothing()
        {
            Assert.Throws<SqlException>(() => clsConnect.clsReader("noColumn", "tblWork", "1=1"));
            // The where text may carry an Order By. Both rows have cost > 1, descending order puts
            // id 2 first, and only its first column, title 'b', is returned.
            Assert.Equal("b", clsConnect.clsReader("title, id", "tblWork", "cost > 1 Order By id Desc"));
            Assert.Equal("nothing", clsConnect.clsReader("title", "tblWork", "id = 9"));
        }

        [Fact]
        public void ClsInstructionGivesTheScalarOrZero()
        {
            Assert.Equal("15", clsConnect.clsInstruction("Sum(cost)", "tblWork", "1=1"));
            Assert.Equal("0", clsConnect.clsInstruction("cost", "tblWork", "id = 9"));
            // An unknown column yields "0" here, while clsReader throws for the same case.
            Assert.Equal("0", clsConnect.clsInstruction("noColumn", "tblWork", "1=1"));
        }
    }
}
