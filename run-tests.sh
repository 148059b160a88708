#!/usr/bin/env bash
# Builds everything and runs all tests on a clean checkout: installs what is missing (Mono, RabbitMQ,
# memcached, SQLite, the Debian fonts and profiles the resources embed), starts RabbitMQ and memcached
# on 127.0.0.1 when they are not running, then runs `dotnet test` over the solution.
set -euo pipefail
cd "$(dirname "$0")"
need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v mono-service >/dev/null || need+=(mono-4.0-service)
command -v rabbitmq-server >/dev/null || need+=(rabbitmq-server)
command -v memcached >/dev/null || need+=(memcached)
[ -e /usr/share/fonts/opentype/noto/NotoSansCJK-Regular.ttc ] || need+=(fonts-noto-cjk)
[ -e /usr/share/color/icc/compatibleWithAdobeRGB1998.icc ] || need+=(icc-profiles-free)
[ -e /usr/lib/x86_64-linux-gnu/libsqlite3.so.0 ] || [ -e /usr/lib/aarch64-linux-gnu/libsqlite3.so.0 ] || need+=(libsqlite3-0)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
export MONO_IOMAP=all
if ! rabbitmqctl -q status >/dev/null 2>&1; then
  RABBITMQ_NODE_IP_ADDRESS=127.0.0.1 rabbitmq-server -detached
  for _ in $(seq 60); do rabbitmqctl -q status >/dev/null 2>&1 && break; sleep 1; done
fi
# exchanges are durable: one left by an earlier build with another type would be refused (406), so start empty
rabbitmqctl -q stop_app && rabbitmqctl -q reset && rabbitmqctl -q start_app
pgrep -x memcached >/dev/null || memcached -u root -l 127.0.0.1 -p 11211 -d
dotnet build TortaVia.sln -nologo -v q
# one test project at a time: several start the same loopback stand-ins and queues
dotnet test TortaVia.sln --no-build -nologo -m:1
