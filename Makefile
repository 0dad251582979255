# make test: builds everything and runs the tests under Xvfb.
# make run: starts the program with its stand-ins (headless: xvfb-run -a make run).
STUBS := $(CURDIR)/stubs/bin
EXE := src/IExploser/bin/Debug/net48/IExploser.exe
export MONO_BROWSER_ENGINE := webkit
export MONO_PATH := $(STUBS)
export LD_LIBRARY_PATH := $(STUBS)

build:
	dotnet build src/IExploser/IExploser.csproj
	dotnet build stubs/mono-webkit/mono-webkit.csproj
	gcc -Wall -shared -fPIC -O2 -o $(STUBS)/libwininet.so stubs/wininet/wininet.c

# The tests point the Favourites value at folders of their own, in a registry of their own.
test: build
	MONO_REGISTRY_PATH=$(CURDIR)/tests/IExploser.Tests/bin/registry xvfb-run -a dotnet test tests/IExploser.Tests

# The sample favourites point at http://localhost:8080/, which serves stubs/favorites meanwhile.
run: build
	python3 -m http.server 8080 --bind 127.0.0.1 --directory stubs/favorites >/dev/null 2>&1 & \
	MONO_REGISTRY_PATH=$(CURDIR)/stubs/registry mono $(EXE); kill $$!

.PHONY: build test run
