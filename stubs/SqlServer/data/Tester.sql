-- The data a tester puts in the SQL Server stand-in's database before starting the program (run by
-- SqlServer.exe --init stubs/SqlServer/data/Tester.sql on each start; the program's DS* tables come from the
-- program itself). sysparam row 5 holds the licence details that the licence check sends: a binary record
-- of two integers and three texts (each a 32-bit length and UTF-8 bytes), the third text being
-- "X12345\r\nCaption=Servicenr.\r\nSystem\r\n=4321\r\n": debitor 12345, service number 4321.
IF NOT EXISTS (SELECT * FROM sysparam WHERE ParamNr = 5)
    INSERT INTO sysparam (ParamNr, Paramdata) VALUES (5, 0x0100000002000000010000006101000000622B0000005831323334350D0A43617074696F6E3D536572766963656E722E0D0A53797374656D0D0A3D343332310D0A)
