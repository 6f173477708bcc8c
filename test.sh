T=$(mktemp -d) Passed=0
mkdir $T/DATA $T/Backup
echo rows > "$T/DATA/Bob's.mdf"
export MSSQL_ROOT=$T PATH=$PWD/stubs:$PATH
Run() { echo "<B><Database Name=\"$1\" Server=\"s\" User=\"u\" Password=\"p\"></Database><Destination Path=\"$T\"></Destination></B>" > $T/s.xml; dotnet run --project src/Backup_As -- $T/s.xml; }
Run "Bob's"
unzip -p "$T/Bob's_$(date +%Y_%m_%d).zip" | grep -qx rows && Passed=1 || echo "FAILED: zip"
Run Lost | grep -q "Database 'Lost' does not exist." && Passed=$((Passed+1)) || echo "FAILED: Lost"
echo "$Passed passed, $((2-Passed)) failed"
[ $Passed = 2 ]
