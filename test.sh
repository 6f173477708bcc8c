#!/bin/sh
# The backup job through the stand-in.
T=$(mktemp -d) Passed=0
mkdir $T/DATA $T/Backup
echo Shop rows > $T/DATA/Shop.mdf
export MSSQL_ROOT=$T PATH=$PWD/stubs:$PATH
Run() { echo "<B><Database Name=\"$1\" Server=\"s\" User=\"u\" Password=\"p\"/><Destination Path=\"$T\"/></B>" > $T/s.xml; dotnet run --project src/Backup_As -- $T/s.xml; }
Run Shop
unzip -p $T/Shop_$(date +%Y_%m_%d).zip | grep -qx 'Shop rows' && Passed=1 || echo "FAILED: zip"
Run Lost | grep -q "Database 'Lost' does not exist." && Passed=$((Passed+1)) || echo "FAILED: Lost"
echo "$Passed passed, $((2-Passed)) failed"
[ $Passed = 2 ]
