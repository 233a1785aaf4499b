#!/bin/bash
# Builds the program and the stand-in of its API, then runs the program against the stand-in
# for each case and compares its whole output with what is expected.
cd "$(dirname "$0")/.." || exit 1
dotnet build src -o out/src > /dev/null && dotnet build stubs -o out/stubs > /dev/null || { echo "build failed"; exit 1; }
temporal=$(mktemp -d)
trap 'rm -rf "$temporal"' EXIT
pasados=0
fallidos=0

# caso NAME DATA_FILE EXPECTED_OUTPUT [PASSWORD]
caso()
{
    dotnet out/stubs/ApiStub.dll http://127.0.0.1:5080/ "$2" &
    servidor=$!
    for intento in $(seq 50); do (exec 3<> /dev/tcp/127.0.0.1/5080) 2> /dev/null && break; sleep 0.2; done
    salida=$(API_URL=http://127.0.0.1:5080 API_EMAIL=usuario@correo.example API_CLAVE="${4:-<password>}" dotnet out/src/BackEnd.dll < /dev/null 2>&1)
    kill $servidor; wait $servidor 2> /dev/null
    if [ "$salida" = "$3" ]
    then
        pasados=$((pasados + 1)); echo "ok: $1"
    else
        fallidos=$((fallidos + 1)); printf 'FAIL: %s\n--- expected\n%s\n--- got\n%s\n' "$1" "$3" "$salida"
    fi
}

sed 's/"<password>"/"otra"/' stubs/datos.json > "$temporal/clave.json"
sed 's/"Demo_Premium"/"Otra_Empresa"/' stubs/datos.json > "$temporal/empresa.json"
nombres=$(printf 'Panadería Sol\nTaller Ruiz\nMercado Central')
caso "customer names" stubs/datos.json "$nombres"
caso "wrong password" "$temporal/clave.json" "ERROR"
caso "password from the setting" "$temporal/clave.json" "$nombres" otra
caso "unknown company" "$temporal/empresa.json" "No existe la empresa Demo_Premium"

echo "$pasados passed, $fallidos failed"
[ $fallidos -eq 0 ]
